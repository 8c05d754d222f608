/*
 * Carries one bank statement entry closing as received in JSON: the booking date as raw text, a
 * direction string, a decimal amount, the nested event and partner objects, the bank account id,
 * its own id and notes. Every member is marked required, so a contract-aware deserializer treats
 * an absent key as an error.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class BankStatementEntryClosing
	{
		[DataMember(Name = "booking_date",IsRequired = true)]
		public String BookingDate { get; set; }

		[DataMember(Name = "direction",IsRequired = true)]
		public string Direction { get; set; }
		
		[DataMember(Name = "amount",IsRequired = true)]
		public decimal Amount { get; set; }

		[DataMember(Name = "bank_statement_event",IsRequired = true)]
		public BankStatementEvent BankStatementEvent { get; set; }

		[DataMember(Name = "partner",IsRequired = true)]
		public BusinessPartner BusinessPartner { get; set; }

		[DataMember(Name = "bank_account",IsRequired = true)]
		public long BankAccountId { get; set; }

		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }

		[DataMember(Name = "notes", IsRequired = true)]
		public string Notes { get; set; }
	}
}
