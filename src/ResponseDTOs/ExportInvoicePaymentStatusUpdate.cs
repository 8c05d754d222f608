/*
 * Reports a payment for an invoice identified by business year code and invoice number rather than
 * by id. It carries the paid amount as a decimal, the payment date as raw text and its own entry
 * id.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportInvoicePaymentStatusUpdate
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }

		[DataMember(Name = "invoice_business_year_code", IsRequired = true)]
		public string InvoiceBusinessYearCode { get; set; }

		[DataMember(Name = "invoice_number", IsRequired = true)]
		public string InvoiceNumber { get; set; }

		
		[DataMember(Name = "amount_paid", IsRequired = true)]
		public decimal AmountPaid { get; set; }

		
		[DataMember(Name = "date_paid", IsRequired = true)]
		public string DatePaid { get; set; }
	}
}
