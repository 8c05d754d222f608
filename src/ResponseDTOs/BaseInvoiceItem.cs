/*
 * Abstract line-item contract inherited by DailyTotalItem and DeliveryFormItem. It holds two
 * TaxRate objects (current and starting), the item id and code, line totals with and without tax,
 * a quantity and an item type string.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public abstract class BaseInvoiceItem
	{
		[DataMember(Name = "tax_rate", IsRequired = true)]
		public TaxRate TaxRate { get; set; }

		[DataMember(Name = "starting_tax_rate", IsRequired = true)]
		public TaxRate StartingTaxRate { get; set; }

		[DataMember(Name = "item", IsRequired = true)]
		public long ItemId { get; set; }

		[DataMember(Name = "item_code", IsRequired = true)]
		public string ItemCode { get; set; }

		/// <summary>
		/// vrednost v izpisu artikla z davkom
		/// </summary>
		[DataMember(Name = "real_total_price_with_tax", IsRequired = true)]
		public decimal RealTotalPriceWithTax { get; set; }

		/// <summary>
		/// vrednost v izpisu artikla brez davka
		/// </summary>
		[DataMember(Name = "real_total_price_without_tax", IsRequired = true)]
		public decimal RealTotalPriceWithoutTax { get; set; }
		
		/// <summary>
		/// Quantity is decimal, so a fractional amount such as 2.5 is kept exactly.
		/// </summary>
		[DataMember(Name = "quantity", IsRequired = true)]
		public decimal Quantity { get; set; }

		[DataMember(Name = "item_type", IsRequired = true)]
		public string ItemType { get; set; }
	}
}
