/*
 * Pairs an export entry id with the bank statement entry closing it carries; this id is separate
 * from the closing's own Id.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportBankStatementEntryClosing
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "bank_statement_entry_closing",IsRequired = true)]
		public BankStatementEntryClosing BankStatementEntryClosing { get; set; }

	}
}
