/*
 * Pairs an export entry id with a GroupedInvoice; the grouped invoice contract has no id member of
 * its own.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportGroupedInvoice
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "grouped_invoice",IsRequired = true)]
		public GroupedInvoice GroupedInvoice { get; set; }
	}
}
