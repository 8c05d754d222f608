/*
 * Grouped invoice contract that also implements IWholesaleInvoiceData. It fills the interface's
 * members from its raw JSON fields: dates are parsed from text, the due date is the issue date,
 * the number and reference are null, and the total is summed from the items. Only members marked
 * DataMember are deserialized; the computed ones are worked out again on each read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;

using DorleFen.BirokratSyncAgent.Interfaces;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class GroupedInvoice : IWholesaleInvoiceData
	{
		[DataMember(Name = "date_issued", IsRequired = true)]
		public string DateIssuedDate { get; set; }
		/// <summary>
		/// Parses date_issued with the exact yyyy-MM-dd pattern under the invariant culture. Any
		/// other format makes ParseExact throw a FormatException, and a null string makes it throw
		/// an ArgumentNullException, on every read.
		/// </summary>
		public DateTime DateIssued
		{
			get
			{ 
				return DateTime.ParseExact(DateIssuedDate, "yyyy-MM-dd",CultureInfo.InvariantCulture); 
			}
		}

		[DataMember(Name = "date_of_service", IsRequired = true)]
		public string DateOfServiceDate { get; set; }
		/// <summary>
		/// Uses the same exact yyyy-MM-dd parsing as DateIssued, applied to date_of_service.
		/// </summary>
		public DateTime DateOfService
		{
			get
			{
				return DateTime.ParseExact(DateOfServiceDate, "yyyy-MM-dd",CultureInfo.InvariantCulture); 
			}
		}

		[DataMember(Name = "partner", IsRequired = true)]
		public BusinessPartner BusinessPartner { get; set; }
		
		/// <summary>
		/// There is no due-date key, so the due date is the same day as the issue date.
		/// </summary>
		public DateTime DateDue { get { return DateIssued; } }
		
		/// <summary>
		/// Always null, as is Number below, because the contract carries neither value.
		/// </summary>
		public string ReferenceNumber { get { return (null); } }
		
		public string Number { get { return (null); } }
		

		[DataMember(Name = "supply_type", IsRequired = true)]
		public string SupplyType { get; set; }
		
		/// <summary>
		/// The country whose VAT applies, used by the OSS supply type.
		/// </summary>
		[DataMember(Name = "vat_country", IsRequired = true)]
		public Country VatCountry
		{ 
			get; 
			set;
		}

		[DataMember(Name = "invoice_items", IsRequired = true)]
		public List<InvoiceItem> InvoiceItems { get; set; }

		/// <summary>
		/// iskanje cene z davkom po postavkah
		/// </summary>
		public decimal TotalWithTax
		{
			// Sums RealTotalPriceWithTax over every item on each read. For example, lines of 10.00
			// and 5.50 give 15.50; an empty list gives 0, while a null list makes Sum throw.
			get
			{
				return (InvoiceItems.Sum(x => x.RealTotalPriceWithTax));
			}
		}
	}
}
