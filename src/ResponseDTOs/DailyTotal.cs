/*
 * Contract for a daily total: its number, the issue timestamp as UTC text, the business unit id,
 * and lists of items, payments and VAT invoices. DailyTotalItem inherits every member from
 * BaseInvoiceItem and adds none.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DorleFen.BirokratSyncAgent.Helpers;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class DailyTotal
	{
		[DataMember(Name = "number", IsRequired = true)]
		public string Number { get; set; }

		[DataMember(Name = "date_issued", IsRequired = true)]
		public string DateIssuedUtc { get; set; }
		/// <summary>
		/// Has no DataMember, so it is never serialized; each read passes DateIssuedUtc to
		/// DateTimeHelperMethods.FromUtcDateTime, and the result is not cached.
		/// </summary>
		public DateTime DateIssued { get { return (DateTimeHelperMethods.FromUtcDateTime(DateIssuedUtc)); } }

		[DataMember(Name = "business_unit", IsRequired = true)]
		public long BusinessUnitId { get; set; }

		[DataMember(Name = "items", IsRequired = true)]
		public List<DailyTotalItem> DailyTotalItems { get; set; }

		[DataMember(Name = "payments", IsRequired = true)]
		public List<DailyTotalPayment> DailyTotalPayments { get; set; }

		[DataMember(Name = "vat_invoices", IsRequired = true)]
		public List<Invoice> VatInvoices { get; set; }

	}

	[Serializable, DataContract]
	public class DailyTotalItem : BaseInvoiceItem
	{

	}

	[Serializable, DataContract]
	public class DailyTotalPayment
	{
		/// <summary>
		/// Unlike the other members, neither key here sets IsRequired, so a missing amount or
		/// payment type deserializes as 0.
		/// </summary>
		[DataMember(Name="amount")]
		public decimal Amount { get; set; }
		
		[DataMember(Name="payment_type")]
		public long PaymentTypeId { get; set; }
	}
}
