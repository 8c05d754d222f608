/*
 * Writes one wholesale invoice: it chooses per-line tax handling from the supply type, inserts a
 * header numbered in the fixed "C" sequence, then inserts one item row per invoice line. For
 * distance sales it then groups line tax by tax rate and writes each group as a negative BankaZR
 * entry into a separate closings context. The supply type drives four settings that the later
 * steps read: the NadaljnaProdaja flag, whether prices are rebuilt from the net amount, the item
 * template, and an OSS country.
 */
using System;
using System.Linq;
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.Helpers;
using DorleFen.BirokratSyncAgent.Interfaces;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using File = System.IO.File;
using TaxRate = DorleFen.BirokratSyncAgent.ResponseDTOs.TaxRate;
using Country = DorleFen.BirokratSyncAgent.BirokratDTOs.Country;

namespace DorleFen.BirokratSyncAgent.Creators
{
    public class WholesaleInvoiceCreator : DocumentCreator
    {
        /// <summary>
        /// Receives only the BankaZR rows for distance-sale tax; headers and items go to
        /// DocumentsDb.
        /// </summary>
        private readonly IDataContext _closingsDb;

        public WholesaleInvoiceCreator(
            IDataContext codeTablesDb,
            IDataContext documentsDb,
            IDataContext closingsDb,
            BusinessYearFull businessYear,
            IBusinessPartnerCreator businessPartnerCreator)
            : base(codeTablesDb, documentsDb, businessYear, businessPartnerCreator)
        {
            _closingsDb = closingsDb;
        }

        /// <summary>
        /// Returns the inserted header with RecNo filled. An unsupported supply type throws before
        /// any row is written.
        /// </summary>
        public WholesaleInvoice CreateInvoice(IWholesaleInvoiceData invoiceData, DateTime? vatDate = null)
        {
            // Used as given, with no UTC conversion as in the retail creators.
            var invoiceDate = invoiceData.DateIssued;
            var businessPartner = BusinessPartnerCreator.GetBusinessPartner(CodeTablesDb, invoiceData.BusinessPartner);
            int? nadaljnaProdaja = null;
            // When true, line prices are rebuilt from the net amount with the starting tax rate
            // instead of from the gross amount.
            var processExemptSupplyItemsWithVatExemptPercent = false;
            var itemTemplate = InvoiceItemTemplate.NORMAL;
            Country country = null;

            // The supply types map to NadaljnaProdaja values as follows: EXEMPT_SUPPLY to 1,
            // SLO_ZDDV_76A to 2, DISTANCE_SALE to 5 and UNION_SCHEME_OSS to 8. GOODS_SUPPLY and
            // INSTALLATION_MOUNTING leave it null and any other value throws.
            switch (invoiceData.SupplyType)
            {
                case "EXEMPT_SUPPLY":
                    nadaljnaProdaja = 1;
                    processExemptSupplyItemsWithVatExemptPercent = true;

                    // The exempt-supply item template is used only when the business year enables
                    // it; otherwise NORMAL stays.
                    if (BusinessYear.UseExemptSupplyItemMapping)
                        itemTemplate = InvoiceItemTemplate.EXEMPT_SUPPLY;

                    break;
                case "SLO_ZDDV_76A":
                    nadaljnaProdaja = 2;
                    processExemptSupplyItemsWithVatExemptPercent = true;

                    break;
                case "DISTANCE_SALE":
                    nadaljnaProdaja = 5;
                    processExemptSupplyItemsWithVatExemptPercent = true;
                    itemTemplate = InvoiceItemTemplate.DISTANCE_SALE;
                    break;
                case "UNION_SCHEME_OSS":
                    nadaljnaProdaja = 8;
                    // Only OSS invoices look up a country, whose code becomes the header's
                    // VATCountryCode and whose rates replace the item tax rate below.
                    country = CodeTablesDb.GetCountry(invoiceData.VatCountry);
                    break;
                case "GOODS_SUPPLY":
                case "INSTALLATION_MOUNTING":
                    break;
                default:
                    throw new NotImplementedException($"Nepodprta vrsta dobave: {invoiceData.SupplyType}. Nadaljevanje ni možno!");
            }

            // Every wholesale invoice uses MPO "C", so all of them share one number sequence.
            var mpo = "C";

            // With no explicit VAT date, the date of service applies.
            if (vatDate == null)
                vatDate = invoiceData.DateOfService.Date;

            var invoice = new WholesaleInvoice
            {
                DateIssued  = invoiceDate.Date,
                Time        = invoiceDate.ToString("HH:mm:ss"),
                RecordEntryDate = DateTime.Now.ToString("ddMMyyHHmm"),
                VatDate     = vatDate,
                DateOfService = invoiceData.DateOfService.Date,
                DateDue     = invoiceData.DateDue.Date,

                PartnerCode     = businessPartner.Code,
                PartnerName     = businessPartner.Name.TrimToLength(60),
                PartnerAddress  = businessPartner.Street.TrimToLength(32),
                PartnerCity     = businessPartner.City.TrimToLength(32),
                
                MPO         = mpo,
                NadaljnaProdaja = nadaljnaProdaja,
                ReferenceNumber = invoiceData.ReferenceNumber.TrimToLength(30),
                Number      = GenerateNextNumber<WholesaleInvoice>(mpo),
                Storno      = 0,
                Znesek      = invoiceData.TotalWithTax,
                PlacanoSIT  = 0,
                Opomba      = invoiceData.Number,
                VATCountryCode = country?.Code
            };

            // Reserve the primary key
            invoice.RecNo = DocumentsDb.InsertWithInt32Identity(invoice);

            var order = 1;
            foreach (var item in invoiceData.InvoiceItems)
            {
                TaxRate taxRate;
                decimal totalPrice, priceWithoutTax;

                // For example, with a net 100.00 and a starting rate of 0.22, the net-based branch
                // gives a total of 122.00. The gross-based branch turns a gross 122.00 at 0.22
                // back into a net 100.00.
                if (processExemptSupplyItemsWithVatExemptPercent)
                {
                    taxRate = item.StartingTaxRate;
                    priceWithoutTax = item.RealTotalPriceWithoutTax;
                    totalPrice = item.RealTotalPriceWithoutTax * (1 + taxRate.Value);
                }
                else
                {
                    taxRate = item.TaxRate;
                    totalPrice = item.RealTotalPriceWithTax;
                    priceWithoutTax = item.RealTotalPriceWithTax / (1 + taxRate.Value);
                }

                // By default the rate used for item lookup matches the rate used for pricing; the
                // supply-type checks below replace one or both.
                var exemptionTaxRate = taxRate;
                
                if (invoiceData.SupplyType == "DISTANCE_SALE")
                {
                    exemptionTaxRate = item.TaxRate;
                }
                else if (invoiceData.SupplyType == "UNION_SCHEME_OSS")
                {
                    exemptionTaxRate = item.StartingTaxRate;
                    // For OSS and installation, the second rate is cleared, while pricing above
                    // has already used item.TaxRate.
                    taxRate = null;
                }
                else if (invoiceData.SupplyType == "INSTALLATION_MOUNTING")
                {
                    exemptionTaxRate = item.StartingTaxRate;
                    taxRate = null;
                }
                
                // GetItem receives the template and both rates, and the returned item supplies the
                // code and tax rate for the line.
                var birokratItem = GetItem(itemTemplate, item, exemptionTaxRate, taxRate);

                var bTaxRate = birokratItem.TaxRate;

                if (invoiceData.SupplyType == "UNION_SCHEME_OSS")
                {
                    // For OSS, the line's rate is replaced by the rate that
                    // GetBirokratCountryTaxRate finds for the country and item.TaxRate.
                    bTaxRate = GetBirokratCountryTaxRate(CodeTablesDb, country, birokratItem, item.TaxRate);
                }
                
                // Discount, purchase price and the tax-exclusion flags are written as 0 on every
                // line, and every line gets the header's time.
                var bItem = new WholesaleInvoiceItem
                {
                    ItemCode        = birokratItem.Code,
                    DateIssued      = invoiceDate.Date,
                    DavekOdRazlike  = 0,
                    Quantity        = item.Quantity,
                    MPO             = invoice.MPO,
                    NabavnaCena     = 0,
                    NeUpostevajZaDDV = 0,
                    ProcentDavka    = bTaxRate.Percent,
                    Rabat           = 0,
                    SifraDavka      = bTaxRate.Code,
                    Stevilka        = invoice.Number,
                    Znesek          = totalPrice,
                    ZnesekBrezDavka = priceWithoutTax,
                    Zaporedje       = order++,
                    Ura = invoiceDate.ToString("HH:mm:ss")
                };
                bItem.RecNo = DocumentsDb.InsertWithInt32Identity(bItem);
            }

            // This runs only after all lines are inserted and writes to the closings context, not
            // the documents database.
            if (invoiceData.SupplyType == "DISTANCE_SALE")
            {
                // Tax is taken as gross minus gross over (1 + rate) and summed per tax rate ID,
                // then rounded to 2 decimals per group. For example, lines of 122.00 and 61.00 at
                // 0.22 give 22.00 + 11.00 = 33.00 for that rate.
                foreach (var totalTax in invoiceData.InvoiceItems.Select(x => new { x.TaxRate.Id, Amount = x.RealTotalPriceWithTax - (x.RealTotalPriceWithTax / (1 + x.TaxRate.Value)) })
                             .GroupBy(x => x.Id)
                             .Select(x => new { TaxRateId = x.Key, TaxAmount = Math.Round(x.Sum(y => y.Amount), 2) })
                             .ToList())
                {
                    // Each tax rate on a distance-sale line must have a mapping here; its bank
                    // code and payment type index fill the entry.
                    var taxRateMapping = DistanceSaleTaxRateMappings[totalTax.TaxRateId];

                    // The tax amount is written negated into VDobro, e.g. -33.00, and the entry is
                    // linked to the invoice through its number.
                    var bankaZR = new BankaZR
                    {
                        Banka = taxRateMapping.BankCode,
                        Datum = invoiceDate.Date,
                        DatumVnosa = DateTime.Now.ToString("ddMMyyHHmm"),
                        ImePartnerja = businessPartner.Name,
                        SifraPartnerja = businessPartner.Code,
                        JeZR = 0,
                        SIT = -1,
                        OznakaLeta = null,
                        Stevilka = invoice.Number,
                        NacinPlacilaIndex = (int)taxRateMapping.PaymentTypeIndex,
                        VDobro = -totalTax.TaxAmount,
                        VrstaDogodka = 1
                    };
                    bankaZR.RecNo = _closingsDb.InsertWithInt32Identity(bankaZR);
                }
            }

            return invoice;
        }
    }
}
