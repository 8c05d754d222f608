/*
 * Contract for a delivery form: tax-inclusive total, partner, business unit id, issue date as raw
 * text, number, line items and a payment type id. DeliveryFormItem inherits all members from
 * BaseInvoiceItem and adds none.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class DeliveryForm
	{
		[DataMember(Name = "total_with_tax", IsRequired = true)]
		public decimal TotalWithTax { get; set; }

		[DataMember(Name = "partner", IsRequired = true)]
		public BusinessPartner BusinessPartner { get; set; }

		[DataMember(Name = "business_unit", IsRequired = true)]
		public long BusinessUnitId { get; set; }

		[DataMember(Name = "date_issued", IsRequired = true)]
		public string DateIssued { get; set; }

		[DataMember(Name = "number", IsRequired = true)]
		public string Number { get; set; }

		[DataMember(Name = "document_items", IsRequired = true)]
		public List<DeliveryFormItem> DeliveryFormItems { get; set; }

		/// <summary>
		/// Nullable, so the key must exist but may hold null when the form has no payment type.
		/// </summary>
		[DataMember(Name = "payment_type", IsRequired = true)]
		public long? PaymentTypeId { get; set; }
	}

	[Serializable, DataContract]
	public class DeliveryFormItem : BaseInvoiceItem
	{

	}
}
