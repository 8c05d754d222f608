/*
 * Turns one daily total into a retail invoice by writing a header row, then one item row per daily
 * item, then one payment row per payment, all into the documents database. Business unit and
 * payment type mappings from the business year are indexed once in the constructor. The header is
 * inserted first so that its number and MPO exist before item and payment rows point to them.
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
    public class RetailInvoiceCreator : DocumentCreator
    {
        /// <summary>
        /// Keyed by business unit ID; ToDictionary throws on duplicate IDs, so a business year with
        /// repeated mappings fails at construction.
        /// </summary>
        private readonly Dictionary<long, BusinessUnitMapping> _businessUnitMappings;
        private readonly Dictionary<long, RetailPaymentTypeMapping> _retailPaymentTypeMappings;

        public RetailInvoiceCreator(
            BirokratCodeTablesDb codeTablesDb,
            BirokratDocumentsDb documentsDb,
            BusinessYearFull businessYear,
            BusinessPartnerCreator businessPartnerCreator)
            : base(codeTablesDb, documentsDb, businessYear, businessPartnerCreator)
        {
            this._businessUnitMappings = businessYear.BusinessUnitMappings.ToDictionary(x => x.BusinessUnitId);
            this._retailPaymentTypeMappings = businessYear.RetailPaymentTypeMappings.ToDictionary(x => x.PaymentTypeId);
        }

        /// <summary>
        /// Returns the inserted header with RecNo filled; a mapping or consistency failure throws
        /// an exception.
        /// </summary>
        public RetailInvoice CreateInvoice(DailyTotal dailyTotal, DateTime? vatDate = null)
        {
            var invoiceDate      = dailyTotal.DateIssuedUtc.FromUtcDateTime();
            var itemsTotal       = dailyTotal.DailyTotalItems.Sum(x => x.RealTotalPriceWithTax);
            var paymentsTotal    = dailyTotal.DailyTotalPayments.Sum(x => x.Amount);

            // The comparison is an exact decimal match with no tolerance. For example, items 10.00
            // + 5.50 against a single payment of 15.50 pass, while 15.49 throws before anything is
            // written.
            if (itemsTotal != paymentsTotal)
                throw new Exception("Sum of daily total items != sum of payments");

            // TryGetValue leaves the mapping null when the ID is absent, which the next check
            // turns into an exception.
            this._businessUnitMappings.TryGetValue(dailyTotal.BusinessUnitId, out var businessUnitMapping);

            if (businessUnitMapping == null)
                throw new Exception($"Missing business unit mapping! Business unit ID: {dailyTotal.BusinessUnitId}");

            // For example, a unit code "01" gives MPO "M01", which also scopes the number that
            // GenerateNextNumber produces.
            var mpo = "M" + businessUnitMapping.Code;

            var invoice = new RetailInvoice
            {
                DateIssued  = invoiceDate.Date,
                Time        = invoiceDate.ToString("HH:mm:ss"),
                RecordEntryDate = DateTime.Now.ToString("ddMMyyHHmm"),
                VatDate     = vatDate ?? invoiceDate.Date,
                Number      = GenerateNextNumber<RetailInvoice>(mpo),
                Znesek      = itemsTotal,
                MPO         = mpo,
                OriginalDocumentNumber = dailyTotal.Number.TrimToLength(10)
            };

            // Reserve the primary key
            invoice.RecNo = DocumentsDb.InsertWithInt32Identity(invoice);

            // Line order starts at 1 and rises by one per item, in the order of DailyTotalItems.
            int order = 1;
            foreach (var item in dailyTotal.DailyTotalItems)
            {
                var bItem = PrepareNewInvoiceItem<RetailInvoiceItem>(InvoiceItemTemplate.NORMAL, item, invoiceDate, invoice.MPO, invoice.Number, order++);
                // Every line gets the header's time, overriding whatever PrepareNewInvoiceItem
                // set.
                bItem.Ura = invoiceDate.ToString("HH:mm:ss");
                bItem.RecNo = DocumentsDb.InsertWithInt32Identity(bItem);
            }

            foreach (var payment in dailyTotal.DailyTotalPayments)
            {
                // This check runs per payment, after the header and all item rows are already
                // written.
                this._retailPaymentTypeMappings.TryGetValue(payment.PaymentTypeId, out var retailPaymentTypeMapping);

                if (retailPaymentTypeMapping == null)
                    throw new Exception($"Missing payment type mapping! Payment type ID: {payment.PaymentTypeId}");

                var paymentDto = new RetailInvoicePayment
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
