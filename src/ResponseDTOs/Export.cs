/*
 * Summary of one export: its id, the export date as text and a count for each of seven document
 * kinds.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class Export
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "export_date", IsRequired = true)]
		public string ExportDate { get; set; }
		 	
		[DataMember(Name = "invoices_count", IsRequired = true)]
		public int InvoicesCount { get; set; }
		 	
		[DataMember(Name = "payments_count", IsRequired = true)]
		public int PaymentsCount { get; set; }
		 	
		[DataMember(Name = "grouped_invoices_count", IsRequired = true)]
		public int GroupedInvoicesCount { get; set; }
		 	
		[DataMember(Name = "grouped_payments_count", IsRequired = true)]
		public int GroupedPaymentsCount { get; set; }
		 	
		[DataMember(Name = "daily_totals_count", IsRequired = true)]
		public int DailyTotalsCount { get; set; }
		 	
		[DataMember(Name = "bank_statement_entry_closings_count", IsRequired = true)]
		public int BankStatementEntryClosingsCount { get; set; }
		 	
		[DataMember(Name = "delivery_forms_count", IsRequired = true)]
		public int DeliveryFormsCount { get; set; }

		/// <summary>
		/// Has no DataMember, so it is computed on each read instead of being deserialized. For
		/// example, 3 invoices, 2 payments and 1 daily total, with the other counts at 0, give 6.
		/// </summary>
		public int TotalCount => InvoicesCount + PaymentsCount + GroupedInvoicesCount + GroupedPaymentsCount + DailyTotalsCount + BankStatementEntryClosingsCount + DeliveryFormsCount;

		/// <summary>
		/// Produces the id, a " - " separator and the raw export date text, so Id 42 gives "42 - "
		/// followed by ExportDate.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} - {1}", Id, ExportDate);
		}
	}
}
