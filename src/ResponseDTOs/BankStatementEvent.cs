/*
 * Wraps the single required code string of a bank statement event.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class BankStatementEvent
	{
		[DataMember(Name = "code", IsRequired = true)]
		public string Code { get; set; }
	}
}
