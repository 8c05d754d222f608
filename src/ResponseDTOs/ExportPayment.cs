/*
 * One exported payment: its entry id, the target invoice given by business year code and number,
 * the paying partner, a payment type id, a timestamp kept as text and a decimal amount. Here the
 * payment type id is a non-nullable long, unlike the optional one on DeliveryForm.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportPayment
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }

		 [DataMember(Name = "invoice_business_year_code", IsRequired = true)]
		 public string InvoiceBusinessYearCode { get; set; }

		 [DataMember(Name = "invoice_number", IsRequired = true)]
		 public string InvoiceNumber { get; set; }
		 	
		[DataMember(Name = "partner",IsRequired = true)]
		public BusinessPartner BusinessPartner { get; set; }
		 	
		[DataMember(Name = "payment_type",IsRequired = true)]
		public long PaymentTypeId { get; set; }
		 	
		[DataMember(Name = "timestamp", IsRequired = true)]
		public string Timestamp { get; set; }
		 	
		[DataMember(Name = "amount",IsRequired = true)]
		public decimal Amount { get; set; }
	}
}
