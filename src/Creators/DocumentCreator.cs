/*
 * Base class for the document creators. It holds the code-table and documents contexts, the
 * business-year settings and the partner creator. The constructor indexes the year's item
 * mappings. GetItem resolves an incoming invoice item to a stored item and checks that the tax
 * percents agree. The numbering helpers derive the next number of a series from the rows already
 * in the documents table. Missing data is reported through message boxes, which can retry the
 * lookup or cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.Interfaces;
using ResponseDTOs = DorleFen.BirokratSyncAgent.ResponseDTOs;

namespace DorleFen.BirokratSyncAgent.Creators
{
    public abstract class DocumentCreator
    {
        /// <summary>
        /// Maps (supply type, item type, tax rate id) to a stored item code. Duplicate keys in the
        /// year's mappings throw at construction.
        /// </summary>
        private readonly Dictionary<Tuple<string, string, long>, string> _itemMappings;
        protected readonly IBusinessPartnerCreator BusinessPartnerCreator;
        protected readonly ResponseDTOs.BusinessYearFull BusinessYear;
        protected readonly IDataContext CodeTablesDb;
        protected readonly IDataContext DocumentsDb;
        /// <summary>
        /// Indexed by TaxRateId from the business year's distance-sale mappings.
        /// </summary>
        protected Dictionary<long, ResponseDTOs.DistanceSaleTaxRateMapping> DistanceSaleTaxRateMappings;

        protected DocumentCreator(IDataContext codeTablesDb, IDataContext documentsDb,
            ResponseDTOs.BusinessYearFull businessYear, IBusinessPartnerCreator businessPartnerCreator)
        {
            CodeTablesDb = codeTablesDb;
            DocumentsDb = documentsDb;
            BusinessYear = businessYear;
            BusinessPartnerCreator = businessPartnerCreator;

            _itemMappings = BusinessYear.ItemMappings.ToDictionary(x => new Tuple<string, string, long>(x.SupplyType,
                x.ItemType, x.TaxRateId), x => x.ItemCode);

            DistanceSaleTaxRateMappings =
                businessYear.DistanceSaleTaxRateMappings.ToDictionary(x => x.TaxRateId);
        }

        /// <summary>
        /// Loads the item by code with its TaxRate attached through Mapper. SingleOrDefault throws
        /// if the code occurs twice. If the item is missing, Retry queries again recursively, so it
        /// can be added in the meantime, and Cancel throws OperationCanceledException.
        /// </summary>
        private Item GetItem(string itemCode)
        {
            var item = CodeTablesDb.GetTable<Item>().Where(x => x.Code == itemCode).Select(x => Mapper(x, x.TaxRate))
                .SingleOrDefault();

            if (item == null)
            {
                if (MessageBox.Show("V birokrat šifrantu ne obstaja artikel s šifro: " + itemCode, "Uh-oh?",
                        MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                    return GetItem(itemCode);
                throw new OperationCanceledException();
            }

            return item;
        }

        private Item Mapper(Item item, TaxRate taxRate)
        {
            item.TaxRate = taxRate;
            return item;
        }

        /// <summary>
        /// The item code comes from the mapping when the key exists, otherwise from the incoming
        /// ItemCode. The percent check compares the stored item's Percent with the posting rate
        /// times 100, so 0.22 must match 22. A null posting rate skips the check.
        /// </summary>
        protected Item GetItem(string supplyType, ResponseDTOs.BaseInvoiceItem data, ResponseDTOs.TaxRate taxRateForItemMatching, ResponseDTOs.TaxRate taxRateForPosting)
        {
            var itemMappingKey =
                new Tuple<string, string, long>(supplyType, data.ItemType, taxRateForItemMatching.Id);

            var itemCode = _itemMappings.ContainsKey(itemMappingKey)
                ? _itemMappings[itemMappingKey]
                : data.ItemCode;

            var item = GetItem(itemCode);


            if (taxRateForPosting != null)
            {
                if (item.TaxRate.Percent != (taxRateForPosting.Value * 100))
                {
                    // After the mismatch dialog closes, the operation is cancelled whichever
                    // button was pressed.
                    MessageBox.Show(
                        $"Birokrat artikel s šifro \"{itemCode}\" ima DDV stopnjo {item.TaxRate.Percent}" +
                        Environment.NewLine +
                        $"DorleFen artikel s šifro \"{itemCode}\" ima DDV stopnjo {(taxRateForPosting.Value * 100)}" +
                        Environment.NewLine
                        ,"NAPAKA!"
                        ,MessageBoxButtons.OKCancel);
                    
                    throw new OperationCanceledException();
                }
            }

            return item;
        }

        /// <summary>
        /// Matches and posts with the item's own TaxRate. ProcentDavka comes from the incoming rate
        /// and SifraDavka from the stored item. The net amount is gross divided by (1 + rate), so
        /// 122 at 0.22 gives 100.
        /// </summary>
        protected TInvoiceItem PrepareNewInvoiceItem<TInvoiceItem>(string supplyType, ResponseDTOs.BaseInvoiceItem data,
            DateTime dateIssued, string mpo, string invoiceNumber, int index)
            where TInvoiceItem : BaseInvoiceItem, new()
        {
            var item = GetItem(supplyType, data, data.TaxRate, data.TaxRate);

            var invoiceItem = new TInvoiceItem
            {
                ItemCode = item.Code,
                DateIssued = dateIssued.Date,
                DavekOdRazlike = 0,
                Quantity = data.Quantity,
                MPO = mpo,
                NabavnaCena = 0m,
                NeUpostevajZaDDV = 0,
                ProcentDavka = data.TaxRate.Value * 100,
                Rabat = 0m,
                SifraDavka = item.TaxRateCode,
                Stevilka = invoiceNumber,
                Znesek = data.RealTotalPriceWithTax,
                ZnesekBrezDavka = data.RealTotalPriceWithTax / (1 + data.TaxRate.Value),
                Zaporedje = index
            };

            return invoiceItem;
        }

        /// <summary>
        /// Takes the highest Number in the series and formats that plus one as five digits: "00041"
        /// becomes "00042", and an empty series starts at "00001". The descending order is a string
        /// comparison, which matches numeric order only because numbers are zero-padded. A
        /// non-numeric Number makes int.Parse throw.
        /// </summary>
        protected string GenerateNextNumber<TInvoice>(string mpo) where TInvoice : TNumberedDocument
        {
            var lastInvoice = DocumentsDb.GetTable<TInvoice>()
                .Where(x => x.MPO == mpo)
                .OrderByDescending(x => x.Number)
                .FirstOrDefault();

            var newNumber = 1;

            if (lastInvoice != null)
                newNumber = int.Parse(lastInvoice.Number) + 1;

            return newNumber.ToString("00000");
        }

        /// <summary>
        /// Delivery-form numbers count down from -1. The most negative existing number is taken and
        /// one is subtracted, so -7 leads to -8. Zero and positive numbers in the series are
        /// ignored.
        /// </summary>
        protected long GenerateNextPointOfSaleDeliveryFormNumber(string mpo)
        {
            var lastPosDocument = DocumentsDb.GetTable<PointOfSaleDocument>()
                .Where(x => x.MPO == mpo).Where(x => x.DocumentNumber.Value < 0)
                .OrderBy(x => x.DocumentNumber.Value)
                .FirstOrDefault();

            var newNumber = -1L;

            if (lastPosDocument != null)
                newNumber = lastPosDocument.DocumentNumber.Value - 1;

            return newNumber;
        }

        /// <summary>
        /// Looks for the country's tax rate that has the item's tax type and the incoming percent,
        /// so rate 0.2 looks for 20. SingleOrDefault throws if several rates match. If none exists,
        /// Abort throws, Retry queries again recursively, and Ignore returns null.
        /// </summary>
        public static TaxRate GetBirokratCountryTaxRate(IDataContext db, Country vatCountry, Item item,
            ResponseDTOs.TaxRate taxRate)
        {
            var taxRateForVatCountry =
                db.GetTable<TaxRate>().Where(x => x.CountryCode == vatCountry.Code)
                    .Where(x => x.TaxRateType == item.TaxRate.TaxRateType);

            var taxRatePercent = taxRate.Value * 100;

            var countryTaxRate =
                taxRateForVatCountry.SingleOrDefault(x => x.Percent == taxRatePercent);

            if (countryTaxRate == null)
            {
                var result = MessageBox.Show($"V šifrantu ne obstaja tuja davčna stopnja:" + Environment.NewLine +
                                             $"Šifra države: {vatCountry.Code}" + Environment.NewLine +
                                             $"Vrsta davka: {item.TaxRate.TaxRateType}" + Environment.NewLine +
                                             $"Procent: {taxRatePercent}" + Environment.NewLine +
                                             $"Vnesite in poskusite ponovno!", 
                    "Uh-oh?!", MessageBoxButtons.AbortRetryIgnore);
                
                if(result == DialogResult.Abort)
                    throw new Exception("Aborted!");
                
                if (result == DialogResult.Retry)
                    return GetBirokratCountryTaxRate(db, vatCountry, item, taxRate);
                
            }

            return countryTaxRate;
        }
    }
}
