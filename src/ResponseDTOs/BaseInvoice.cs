/*
 * Abstract contract that gives derived invoice types the issue date as raw text, the tax-inclusive
 * total and the id.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public abstract class BaseInvoice
	{
		[DataMember(Name = "date_issued",IsRequired = true)]
		public string DateIssued { get; set; }

		[DataMember(Name = "total_with_tax", IsRequired = true)]
		public decimal TotalWithTax { get; set; }

		[DataMember(Name = "id", IsRequired = true)]
		public long Id { get; set; }
	}
}
