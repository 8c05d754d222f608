/*
 * Records a credit note for an invoice in the documents database. A header is built and inserted
 * first, then one item row is inserted per invoice item. Every amount and quantity is stored with
 * its sign flipped. The invoice's supply type sets the header's NadaljnaProdaja value and the item
 * template. It also decides which tax rate is used to match the stored item and which is used to
 * post it. Partner lookup, numbering, item matching and foreign tax rates come from the
 * DocumentCreator base class.
 */
using System;
using System.Windows.Forms;
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.DatabaseAccess;
using DorleFen.BirokratSyncAgent.Helpers;
using DorleFen.BirokratSyncAgent.Interfaces;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using Country = DorleFen.BirokratSyncAgent.BirokratDTOs.Country;

namespace DorleFen.BirokratSyncAgent.Creators
{
    public class CreditNoteCreator : DocumentCreator
    {
        public CreditNoteCreator(BirokratCodeTablesDb codeTablesDb, BirokratDocumentsDb documentsDb,
            BusinessYearFull businessYear, IBusinessPartnerCreator businessPartnerCreator) : base(codeTablesDb,
            documentsDb, businessYear, businessPartnerCreator)
        {
        }

        /// <summary>
        /// When vatDate is omitted, the date part of DateOfService is used. An explicit value is
        /// stored unchanged.
        /// </summary>
        public CreditNote CreateCreditNote(IWholesaleInvoiceData invoiceData, DateTime? vatDate = null)
        {
            // The partner is resolved before anything is inserted, so a failed lookup leaves no
            // rows behind.
            var businessPartner = BusinessPartnerCreator.GetBusinessPartner(CodeTablesDb, invoiceData.BusinessPartner);

            // The same mpo value feeds GenerateNextNumber and every item row, which keeps the
            // header and its items in one numbering series.
            var mpo = "C";
            var nadaljnaProdaja = 0;
            var processExemptSupplyItemsWithVatExemptPercent = false;
            var itemTemplate = InvoiceItemTemplate.NORMAL;
            Country vatCountry = null;

            // An unknown supply type throws here, before any insert. GOODS_SUPPLY and
            // INSTALLATION_MOUNTING keep the defaults: the NORMAL template, a value of 0, and
            // posting with each item's TaxRate.
            switch (invoiceData.SupplyType)
            {
                case "EXEMPT_SUPPLY":
                    // Setting the flag makes the item loop post with StartingTaxRate and derive
                    // the gross amount from the net one.
                    nadaljnaProdaja = 1;
                    processExemptSupplyItemsWithVatExemptPercent = true;
                    break;
                case "SLO_ZDDV_76A":
                    nadaljnaProdaja = 2;
                    processExemptSupplyItemsWithVatExemptPercent = true;
                    break;
                case "DISTANCE_SALE":
                    nadaljnaProdaja = 5;
                    itemTemplate = InvoiceItemTemplate.DISTANCE_SALE;
                    processExemptSupplyItemsWithVatExemptPercent = true;
                    break;
                case "UNION_SCHEME_OSS":
                    nadaljnaProdaja = 8;
                    // The country is needed only for OSS. Its code goes into VATCountryCode and
                    // later picks each item's country tax rate.
                    vatCountry =
                        BirokratDatabaseHelpers.GetCountry(CodeTablesDb, invoiceData.VatCountry);
                    break;
                case "GOODS_SUPPLY":
                case "INSTALLATION_MOUNTING":
                    break;
                default:
                    throw new NotImplementedException("Nepodprta vrsta dobave: " + invoiceData.SupplyType +
                                                      ". Nadaljevanje ni možno!");
            }

            if (vatDate == null)
                vatDate = invoiceData.DateOfService.Date;

            // The name, street, city and reference are cut to 60, 32, 32 and 30 characters. Znesek
            // is the negated TotalWithTax, so a total of 122 is stored as -122.
            var creditNote = new CreditNote
            {
                DateIssued = invoiceData.DateIssued.Date,
                Time = invoiceData.DateIssued.ToString("HH:mm:ss"),
                DateConfirmed = invoiceData.DateIssued.Date,
                RecordEntryDate = DateTime.Now.ToString("ddMMyyHHmm"),
                VatDate = vatDate,
                PartnerCode = businessPartner.Code,
                PartnerName = businessPartner.Name.TrimToLength(60),
                PartnerAddress = businessPartner.Street.TrimToLength(32),
                PartnerCity = businessPartner.City.TrimToLength(32),
                MPO = mpo,
                NadaljnaProdaja = nadaljnaProdaja,
                ReferenceNumber = invoiceData.ReferenceNumber.TrimToLength(30),
                Number = GenerateNextNumber<CreditNote>(mpo),
                Storno = 0,
                VrstaDobropisa = 3,
                Znesek = invoiceData.TotalWithTax * -1,
                SuperRabat = 0,
                Opomba = invoiceData.Number,
                VATCountryCode = vatCountry?.Code
            };

            // The header must be inserted before the items. Items link to it through Stevilka,
            // which is the generated Number, not through RecNo.
            creditNote.RecNo = DocumentsDb.InsertWithInt32Identity(creditNote);

            var index = 1;

            foreach (var item in invoiceData.InvoiceItems)
            {
                ResponseDTOs.TaxRate taxRateForPosting;
                decimal totalPrice, priceWithoutTax;

                // On the exempt path the net price is the source: a net of 100 at rate 0.22 gives
                // a total of 122. Otherwise the gross price is the source: 122 at 0.22 gives a net
                // of 100. At rate 0 both amounts are equal.
                if (processExemptSupplyItemsWithVatExemptPercent)
                {
                    taxRateForPosting = item.StartingTaxRate;
                    priceWithoutTax = item.RealTotalPriceWithoutTax;
                    totalPrice = item.RealTotalPriceWithoutTax * (1 + taxRateForPosting.Value);
                }
                else
                {
                    taxRateForPosting = item.TaxRate;
                    totalPrice = item.RealTotalPriceWithTax;
                    priceWithoutTax = item.RealTotalPriceWithTax / (1 + taxRateForPosting.Value);
                }

                // For DISTANCE_SALE, the item is matched by its own TaxRate but posted with
                // StartingTaxRate. For OSS, it is matched by StartingTaxRate and the posting rate
                // is cleared, so GetItem skips its percent check.
                var taxRateForItemMatching = taxRateForPosting;

                if (invoiceData.SupplyType == "DISTANCE_SALE")
                {
                    taxRateForItemMatching = item.TaxRate;
                }
                else if (invoiceData.SupplyType == "UNION_SCHEME_OSS")
                {
                    taxRateForItemMatching = item.StartingTaxRate;

                    taxRateForPosting = null;
                }

                var birokratItem = GetItem(itemTemplate, item, taxRateForItemMatching, taxRateForPosting);

                var taxRate = birokratItem.TaxRate;

                // For OSS, the stored rate is replaced with the chosen country's rate. That rate
                // has the same tax type as the matched item and the percent of item.TaxRate.
                if (invoiceData.SupplyType == "UNION_SCHEME_OSS")
                    taxRate = GetBirokratCountryTaxRate(CodeTablesDb, vatCountry, birokratItem, item.TaxRate);

                // Zaporedje numbers the rows 1, 2, 3 in input order. Quantity, Znesek and
                // ZnesekBrezDavka are negated like the header total.
                var creditNoteItem = new CreditNoteItem()
                {
                    ItemCode = birokratItem.Code,
                    DateIssued = invoiceData.DateIssued.Date,
                    Time = invoiceData.DateIssued.ToString("HH:mm:ss"),
                    DavekOdRazlike = 0,
                    DodatniPopust1 = 0m,
                    DodatniPopust2 = 0m,
                    DodatniPopust3 = 0m,
                    Quantity = item.Quantity * -1,
                    MPO = mpo,
                    NabavnaCena = 0m,
                    NeUpostevajZaDDV = 0,
                    OsnovniPopust = 0m,
                    ProcentDavka = taxRate.Percent,
                    Rabat = 0m,
                    SifraDavka = taxRate.Code,
                    Stevilka = creditNote.Number,
                    Zaporedje = index++,
                    Znesek = totalPrice * -1,
                    ZnesekBrezDavka = priceWithoutTax * -1
                };

                creditNoteItem.RecNo = DocumentsDb.InsertWithInt32Identity(creditNoteItem);
            }

            return creditNote;
        }
    }
}
