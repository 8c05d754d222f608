/*
 * One entry of BusinessYearFull's distance-sale tax rate mappings, linking a tax rate id to a bank
 * code and a payment type index.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class DistanceSaleTaxRateMapping
	{
		[DataMember(Name="tax_rate",IsRequired = true)]
		public long TaxRateId { get; set; }

		[DataMember(Name = "bank_code", IsRequired = true)]
		public string BankCode { get; set; }

		[DataMember(Name="payment_type_index",IsRequired = true)]
		public long PaymentTypeIndex { get; set; }
	}
}
