/*
 * Names a task for an invoice referenced only by its numeric id, with the task type as a free
 * string and a separate entry id.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportInvoiceTask
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "invoice",IsRequired = true)]
		public long InvoiceId { get; set; }
		 	
		[DataMember(Name = "task_type",IsRequired = true)]
		public string TaskType { get; set; }
	}
}
