/*
 * Invoice data contract deserialized from the API and exposed through IWholesaleInvoiceData. Every
 * member is marked IsRequired, so a payload missing any of these keys fails to deserialize. Dates
 * arrive as strings, and FromUtcDateTime turns them into local DateTime values on each property
 * read. A bad date string therefore throws only when that property is read.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using DorleFen.BirokratSyncAgent.Helpers;
using DorleFen.BirokratSyncAgent.Interfaces;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class Invoice : IWholesaleInvoiceData
    {
        [DataMember(Name = "date_issued", IsRequired = true)]
        public string DateIssuedUtc { get; set; }
        [DataMember(Name = "invoice_type", IsRequired = true)]
        public string InvoiceType { get; set; }
        [DataMember(Name = "business_unit", IsRequired = true)]
        public long BusinessUnitId { get; set; }
        [DataMember(Name = "payments", IsRequired = true)]
        public List<DailyTotalPayment> Payments { get; set; }
        [DataMember(Name = "date_of_service", IsRequired = true)]
        public string DateOfServiceUtc { get; set; }
        [DataMember(Name = "date_due", IsRequired = true)]
        public string DateDueString { get; set; }
        [DataMember(Name = "total_with_tax", IsRequired = true)]
        public decimal TotalWithTax { get; set; }
        [DataMember(Name = "number", IsRequired = true)]
        public string Number { get; set; }
        [DataMember(Name = "reference_number", IsRequired = true)]
        public string ReferenceNumber { get; set; }
        [DataMember(Name = "invoice_items", IsRequired = true)]
        public List<InvoiceItem> InvoiceItems { get; set; }
        [DataMember(Name = "partner", IsRequired = true)]
        public BusinessPartner BusinessPartner { get; set; }
        [DataMember(Name = "supply_type", IsRequired = true)]
        public string SupplyType { get; set; }
        [DataMember(Name = "vat_country", IsRequired = true)]
        public Country VatCountry { get; set; }

        /// <summary>
        /// DateIssued and DateDue are explicit interface members, reachable only through an
        /// IWholesaleInvoiceData reference. DateOfService is also public on the class.
        /// </summary>
        DateTime IWholesaleInvoiceData.DateIssued => DateIssuedUtc.FromUtcDateTime();
        public DateTime DateOfService => DateOfServiceUtc.FromUtcDateTime();
        DateTime IWholesaleInvoiceData.DateDue => DateDueString.FromUtcDateTime();
    }
}
