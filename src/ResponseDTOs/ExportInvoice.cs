/*
 * Pairs an export entry id with the Invoice object found under the invoice key.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportInvoice
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "invoice",IsRequired = true)]
		public Invoice Invoice { get; set; }
	}
}
