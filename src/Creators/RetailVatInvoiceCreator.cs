/*
 * Creates a retail invoice with a business partner from one invoice record: it resolves the
 * partner and the business unit's MPO, writes the header, then item rows, then payment rows to the
 * documents database. Mappings are indexed once in the constructor. Unlike the daily-total path,
 * it does not check items against payments and takes the amount straight from TotalWithTax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.DatabaseAccess;
using DorleFen.BirokratSyncAgent.Helpers;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using File = System.IO.File;
using Item = DorleFen.BirokratSyncAgent.BirokratDTOs.Item;

namespace DorleFen.BirokratSyncAgent.Creators
{
    public class RetailVatInvoiceCreator : DocumentCreator
    {
        private readonly Dictionary<long, BusinessUnitMapping> _businessUnitMappings;
        private readonly Dictionary<long, RetailPaymentTypeMapping> _retailPaymentTypeMappings;

        public RetailVatInvoiceCreator(
            BirokratCodeTablesDb codeTablesDb,
            BirokratDocumentsDb documentsDb,
            BusinessYearFull businessYear,
            BusinessPartnerCreator businessPartnerCreator)
            : base(codeTablesDb, documentsDb, businessYear, businessPartnerCreator)
        {
            // ToDictionary throws if the business year lists the same business unit or payment
            // type ID twice.
            this._businessUnitMappings = businessYear.BusinessUnitMappings.ToDictionary(x => x.BusinessUnitId);
            this._retailPaymentTypeMappings = businessYear.RetailPaymentTypeMappings.ToDictionary(x => x.PaymentTypeId);
        }

        public RetailVatInvoice CreateInvoice(Invoice invoiceData, DateTime? vatDate = null)
        {
            var invoiceDate = invoiceData.DateIssuedUtc.FromUtcDateTime();
            // The partner is resolved before the unit mapping check, so that lookup runs even when
            // the mapping is missing.
            var businessPartner = BusinessPartnerCreator.GetBusinessPartner(CodeTablesDb, invoiceData.BusinessPartner);
            
            this._businessUnitMappings.TryGetValue(invoiceData.BusinessUnitId, out var businessUnitMapping);

            if (businessUnitMapping == null)
                throw new Exception($"Missing business unit mapping! Business unit ID: {invoiceData.BusinessUnitId}");

            // The prefix "M" plus the unit code, e.g. "M03", forms the MPO that scopes the invoice
            // number sequence.
            var mpo = "M" + businessUnitMapping.Code;

            var invoice = new RetailVatInvoice
            {
                DateIssued  = invoiceDate.Date,
                Time        = invoiceDate.ToString("HH:mm:ss"),
                RecordEntryDate = DateTime.Now.ToString("ddMMyyHHmm"),
                VatDate     = vatDate ?? invoiceDate.Date,
                Number      = GenerateNextNumber<RetailVatInvoice>(mpo),
                Znesek      = invoiceData.TotalWithTax,
                MPO         = mpo,
                OriginalDocumentNumber = invoiceData.Number.TrimToLength(10),
                PartnerCode = businessPartner.Code,
                PartnerName = businessPartner.Name
            };

            // Reserve the primary key
            invoice.RecNo = DocumentsDb.InsertWithInt32Identity(invoice);

            // Lines are numbered from 1 in the order of InvoiceItems.
            var order = 1;
            foreach (var item in invoiceData.InvoiceItems)
            {
                // Unlike the daily-total path, no time is set on the line after
                // PrepareNewInvoiceItem.
                var bItem = PrepareNewInvoiceItem<RetailVatInvoiceItem>(InvoiceItemTemplate.NORMAL, item, invoiceDate, invoice.MPO, invoice.Number, order++);
                bItem.RecNo = DocumentsDb.InsertWithInt32Identity(bItem);
            }

            foreach (var payment in invoiceData.Payments)
            {
                // An unknown payment type throws here, after the header and items are already
                // inserted.
                this._retailPaymentTypeMappings.TryGetValue(payment.PaymentTypeId, out var retailPaymentTypeMapping);

                if (retailPaymentTypeMapping == null)
                    throw new Exception($"Missing payment type mapping! Payment type ID: {payment.PaymentTypeId}");

                var paymentDto = new RetailVatInvoicePayment
                {
                    MPO = invoice.MPO,
                    NacinPlacila = int.Parse(retailPaymentTypeMapping.Code),
                    InvoiceNumber = invoice.Number,
                    Amount = payment.Amount
                };
                paymentDto.RecNo = DocumentsDb.InsertWithInt32Identity(paymentDto);
            }

            return invoice;
        }
    }
}
