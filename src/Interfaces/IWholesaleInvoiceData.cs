/*
 * Read-only contract that exposes a wholesale invoice's dates, partner, line items, total with tax
 * and VAT country through response DTO types. Only Number is nullable.
 */
using System;
using System.Collections.Generic;
using DorleFen.BirokratSyncAgent.ResponseDTOs;

namespace DorleFen.BirokratSyncAgent.Interfaces;

public interface IWholesaleInvoiceData
{
    DateTime DateIssued { get; }
    DateTime DateOfService { get; }
    string SupplyType { get; }
    string ReferenceNumber { get; }
    DateTime DateDue { get; }
    decimal TotalWithTax { get; }
    BusinessPartner BusinessPartner { get; }
    List<InvoiceItem> InvoiceItems { get; }
    string? Number { get; }
    Country VatCountry { get; }
}
