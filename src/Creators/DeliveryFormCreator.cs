/*
 * Turns a delivery form into a point-of-sale document, its item rows and one payment row in the
 * documents database. The business-unit and payment-type mappings from the business year are
 * indexed once in the constructor. For each document, the unit mapping picks the numbering series.
 * The payment mapping comes from the form, or from the year's default when the form has none.
 * Document numbers are the negative ones produced by the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.DatabaseAccess;
using DorleFen.BirokratSyncAgent.Helpers;
using DorleFen.BirokratSyncAgent.ResponseDTOs;

namespace DorleFen.BirokratSyncAgent.Creators
{
    public class DeliveryFormCreator : DocumentCreator
    {
        /// <summary>
        /// Keyed by BusinessUnitId. ToDictionary throws at construction if two mappings share an
        /// id.
        /// </summary>
        private readonly Dictionary<long, BusinessUnitMapping> _businessUnitMappings;
        /// <summary>
        /// Keyed by PaymentTypeId, with the same duplicate rule as the unit mappings.
        /// </summary>
        private readonly Dictionary<long, RetailPaymentTypeMapping> _retailPaymentTypeMappings;

        public DeliveryFormCreator(BirokratCodeTablesDb codeTablesDb, BirokratDocumentsDb documentsDb,
            BusinessYearFull businessYear, BusinessPartnerCreator businessPartnerCreator) : base(codeTablesDb,
            documentsDb, businessYear, businessPartnerCreator)
        {
            _businessUnitMappings = businessYear.BusinessUnitMappings.ToDictionary(x => x.BusinessUnitId);
            _retailPaymentTypeMappings = businessYear.RetailPaymentTypeMappings.ToDictionary(x => x.PaymentTypeId);
        }

        public PointOfSaleDocument CreateDocument(DeliveryForm deliveryFormData)
        {
            // The UTC issue time is converted by the helper before it is split into date and time.
            var dateIssued = DateTimeHelperMethods.FromUtcDateTime(deliveryFormData.DateIssued);

            BusinessUnitMapping businessUnitMapping = null;

            _businessUnitMappings.TryGetValue(deliveryFormData.BusinessUnitId, out businessUnitMapping);

            // An unmapped unit throws before anything is inserted.
            if (businessUnitMapping == null)
                throw new Exception(
                    string.Format("Missing business unit mapping! Business unit ID: {0}",
                        deliveryFormData.BusinessUnitId));

            // The series is "M" followed by the mapping code, so a code "2" gives "M2". The
            // header, items and payment all carry it.
            var mpo = "M" + businessUnitMapping.Code;

            var businessPartner = BusinessPartnerCreator.GetBusinessPartner(CodeTablesDb,
                deliveryFormData.BusinessPartner);

            // DeliveryFormAmount and Znesek both hold the form's TotalWithTax. Komentar keeps the
            // source form number.
            var pointOfSaleDocument = new PointOfSaleDocument
            {
                DateIssued = dateIssued.Date,
                RecordEntryDate = DateTime.Now.ToString("ddMMyyHHmm"),
                DeliveryFormAmount = deliveryFormData.TotalWithTax,
                BusinessPartnerCode = businessPartner.Code,
                MPO = mpo,
                BusinessPartnerName = businessPartner.Name,
                DocumentNumber = GenerateNextPointOfSaleDeliveryFormNumber(mpo),
                Time = dateIssued.ToString("HH:mm:ss"),
                Znesek = deliveryFormData.TotalWithTax,
                Komentar = deliveryFormData.Number
            };

            pointOfSaleDocument.RecNo = DocumentsDb.InsertWithInt32Identity(pointOfSaleDocument);

            foreach (var item in deliveryFormData.DeliveryFormItems)
            {
                // One rate is used for both matching and posting. A stored item with a different
                // percent makes GetItem cancel the operation.
                var birokratItem = GetItem(InvoiceItemTemplate.NORMAL, item, item.TaxRate, item.TaxRate);

                var pointOfSaleDocumentItem = new PointOfSaleDocumentItem
                {
                    ItemCode = birokratItem.Code,
                    Cena = 0m,
                    DateIssued = dateIssued.Date,
                    DatumDodajanja = dateIssued.Date,
                    Quantity = item.Quantity,
                    MPO = mpo,
                    Opis = birokratItem.Name,
                    TaxRateCode = birokratItem.TaxRateCode,
                    DocumentNumber = pointOfSaleDocument.DocumentNumber,
                    Znesek = item.RealTotalPriceWithTax
                };

                pointOfSaleDocumentItem.RecNo = DocumentsDb.InsertWithInt32Identity(pointOfSaleDocumentItem);
            }

            // The form's own payment type is tried first. The business year's
            // DeliveryFormPaymentTypeId is used only when that lookup finds nothing.
            RetailPaymentTypeMapping retailPaymentTypeMapping = null;

            if (deliveryFormData.PaymentTypeId != null)
            {
                _retailPaymentTypeMappings.TryGetValue(deliveryFormData.PaymentTypeId.Value,
                    out retailPaymentTypeMapping);
            }


            if (retailPaymentTypeMapping == null)
            {
                if (BusinessYear.DeliveryFormPaymentTypeId != null)
                    _retailPaymentTypeMappings.TryGetValue(BusinessYear.DeliveryFormPaymentTypeId.Value,
                        out retailPaymentTypeMapping);
            }

            // By this point the header and items are already inserted. This check only decides
            // whether the payment row is written.
            if (retailPaymentTypeMapping == null)
                throw new Exception("Missing payment type mapping!");

            // The mapping code must parse as an integer, or int.Parse throws. A single payment
            // covers the whole TotalWithTax.
            var pointOfSaleDocumentPayment = new PointOfSaleDocumentPayment()
            { 
                MPO= pointOfSaleDocument.MPO,
                PaymentTypeCode = int.Parse(retailPaymentTypeMapping.Code),
                DocumentNumber = pointOfSaleDocument.DocumentNumber,
                Amount = deliveryFormData.TotalWithTax            
            };

            pointOfSaleDocumentPayment.RecNo = DocumentsDb.InsertWithInt32Identity(pointOfSaleDocumentPayment);
            
            return pointOfSaleDocument;
        }
    }
}
