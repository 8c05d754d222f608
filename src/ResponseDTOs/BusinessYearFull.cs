/*
 * Holds the full settings of one business year. Besides id and code, it carries the event code
 * used for payments without invoice data, an optional delivery-form payment type id and an
 * optional item-price price list id. It also holds six mapping lists (bank accounts, payment
 * types, items, business units, retail payment types and distance-sale tax rates) and a flag for
 * exempt-supply item mapping.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class BusinessYearFull
	{
		[DataMember(Name = "id", IsRequired = true)]
		public long Id { get; set; }

		[DataMember(Name = "code", IsRequired = true)]
		public string Code { get; set; }

		[DataMember(Name = "event_code_for_payment_without_invoice_data", IsRequired = true)]
		public string EventCodeForPaymentWithoutInvoiceData { get; set; }

		/// <summary>
		/// Nullable: the key is required, but it may carry null to leave no payment type for
		/// delivery forms.
		/// </summary>
		[DataMember(Name = "delivery_form_payment_type", IsRequired = true)]
		public long? DeliveryFormPaymentTypeId { get; set; }

		[DataMember(Name = "bank_account_mappings", IsRequired = true)]
		public List<BankAccountMapping> BankAccountMappings { get; set; }

		[DataMember(Name = "payment_type_mappings", IsRequired = true)]
		public List<PaymentTypeMapping> PaymentTypeMappings { get; set; }

		[DataMember(Name = "item_mappings", IsRequired = true)]
		public List<ItemMapping> ItemMappings { get; set; }

		[DataMember(Name = "business_unit_mappings", IsRequired = true)]
		public List<BusinessUnitMapping> BusinessUnitMappings { get; set; }

		[DataMember(Name = "payment_type_retail_mappings", IsRequired = true)]
		public List<RetailPaymentTypeMapping> RetailPaymentTypeMappings { get; set; }

		[DataMember(Name = "distance_sale_tax_rate_mappings", IsRequired = true)]
		public List<DistanceSaleTaxRateMapping> DistanceSaleTaxRateMappings { get; set; }

		/// <summary>
		/// Same rule as the payment type id above: the key must be present, but its value may be
		/// null.
		/// </summary>
		[DataMember(Name = "price_list_for_item_price", IsRequired = true)]
		public long? PriceListForItemPriceId { get; set; }

		[DataMember(Name = "use_exempt_supply_item_mapping", IsRequired = true)]
		public bool UseExemptSupplyItemMapping { get; set; }
	}
}
