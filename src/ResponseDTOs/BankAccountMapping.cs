/*
 * Maps the bank account id found under the bank_account key to its string code.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class BankAccountMapping
	{
		[DataMember(Name = "bank_account",IsRequired = true)]
		public long BankAccountId { get; set; }

		[DataMember(Name = "code",IsRequired = true)]
		public string Code { get; set; }
	}
}
