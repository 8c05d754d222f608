using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.Creators;
using DorleFen.BirokratSyncAgent.DatabaseAccess;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using LinqToDB;
using Xunit;
using static DorleFen.BirokratSyncAgent.Tests.TestDatabases;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// The document rules, through the creators on the stand-in databases.
    /// </summary>
    public class CreatorTests : IDisposable
    {
        private const string Code = "TS";
        private readonly BirokratCodeTablesDb _codeTablesDb;
        private readonly BirokratDocumentsDb _documentsDb;
        private readonly BirokratClosingsDb _closingsDb;
        private readonly BusinessYearFull _businessYear = BusinessYear(Code);
        private readonly BusinessPartnerCreator _partners = new BusinessPartnerCreator(null);

        public CreatorTests()
        {
            Reset(Code);
            _codeTablesDb = new BirokratCodeTablesDb(Server, Code);
            _documentsDb = new BirokratDocumentsDb(Server, Code);
            _closingsDb = new BirokratClosingsDb(Server, Code);
        }

        public void Dispose()
        {
            _codeTablesDb.Dispose();
            _documentsDb.Dispose();
            _closingsDb.Dispose();
        }

        private WholesaleInvoiceCreator Wholesale() => new WholesaleInvoiceCreator(_codeTablesDb, _documentsDb, _closingsDb, _businessYear, _partners);

        [Fact]
        public void WholesaleInvoicesAreNumberedUnderSeriesCWithItemsInOrderAndTheirTaxSplit()
        {
            var first = Wholesale().CreateInvoice(Invoice("GOODS_SUPPLY", Item<InvoiceItem>("A001", Rate22, 122m), Item<InvoiceItem>("A002", Rate95, 10.95m, 2)));
            var exempt = Wholesale().CreateInvoice(Invoice("EXEMPT_SUPPLY", Item<InvoiceItem>("A001", Rate22, 100m)));

            Assert.Equal(("C", "00001"), (first.MPO, first.Number));
            Assert.Equal("00002", exempt.Number);
            Assert.Equal(1, exempt.NadaljnaProdaja);
            var lines = _documentsDb.GetTable<WholesaleInvoiceItem>().OrderBy(x => x.RecNo).ToList();
            Assert.Equal(new[] { ("00001", 1, "A001", "1"), ("00001", 2, "A002", "2"), ("00002", 1, "IZV22", "1") },
                lines.Select(x => (x.Stevilka, x.Zaporedje.Value, x.ItemCode, x.SifraDavka)));
            Assert.Equal((122m, 100m), (lines[0].Znesek.Value, Math.Round(lines[0].ZnesekBrezDavka.Value, 2)));
            Assert.Equal(2m, lines[1].Quantity);
            // The exempt supply starts from the net amount (100 / 1.22, rounded) and rebuilds the gross.
            Assert.Equal((81.97m, 100.00m), (lines[2].ZnesekBrezDavka.Value, Math.Round(lines[2].Znesek.Value, 2)));
        }

        [Fact]
        public void ADistanceSaleWritesItsTaxPerRateIntoBankaZR()
        {
            var invoice = Wholesale().CreateInvoice(Invoice("DISTANCE_SALE",
                Item<InvoiceItem>("A001", RateHr25, 61m, starting: Rate22), Item<InvoiceItem>("A001", RateHr25, 64m, starting: Rate22)));

            Assert.Equal(5, invoice.NadaljnaProdaja);
            Assert.All(_documentsDb.GetTable<WholesaleInvoiceItem>().ToList(), x => Assert.Equal("ROD22", x.ItemCode));
            var row = Assert.Single(_closingsDb.GetTable<BankaZR>().ToList());
            Assert.Equal(("DDV-HR", -25.00m, 7, "00001", "K0001"), (row.Banka, row.VDobro.Value, row.NacinPlacilaIndex.Value, row.Stevilka, row.SifraPartnerja));
        }

        [Fact]
        public void ACreditNoteNegatesAmountsAndQuantities()
        {
            var creditNote = new CreditNoteCreator(_codeTablesDb, _documentsDb, _businessYear, _partners)
                .CreateCreditNote(Invoice("GOODS_SUPPLY", Item<InvoiceItem>("A001", Rate22, 122m, 2)));

            Assert.Equal(("C", "00001", -122m), (creditNote.MPO, creditNote.Number, creditNote.Znesek.Value));
            var line = Assert.Single(_documentsDb.GetTable<CreditNoteItem>().ToList());
            Assert.Equal((-2m, -122m, -100m), (line.Quantity, line.Znesek.Value, Math.Round(line.ZnesekBrezDavka.Value, 2)));
        }

        private static DailyTotal Total(decimal paid) => new DailyTotal
        {
            Number = "DT-1", DateIssuedUtc = "2026-03-10T18:00:00Z", BusinessUnitId = 1, VatInvoices = new List<ResponseDTOs.Invoice>(),
            DailyTotalItems = new List<DailyTotalItem> { Item<DailyTotalItem>("A001", Rate22, 12.2m), Item<DailyTotalItem>("A002", Rate95, 5.48m) },
            DailyTotalPayments = new List<DailyTotalPayment> { new DailyTotalPayment { PaymentTypeId = 1, Amount = 10m }, new DailyTotalPayment { PaymentTypeId = 2, Amount = paid - 10m } },
        };

        [Fact]
        public void ARetailInvoiceUsesTheBusinessUnitSeriesAndRefusesPaymentsThatDisagree()
        {
            var creator = new RetailInvoiceCreator(_codeTablesDb, _documentsDb, _businessYear, _partners);

            var invoice = creator.CreateInvoice(Total(17.68m));

            Assert.Equal(("M01", "00001", 17.68m, "DT-1"), (invoice.MPO, invoice.Number, invoice.Znesek.Value, invoice.OriginalDocumentNumber));
            Assert.Equal(new[] { ("A001", 1), ("A002", 2) }, _documentsDb.GetTable<RetailInvoiceItem>().OrderBy(x => x.Zaporedje).ToList().Select(x => (x.ItemCode, x.Zaporedje.Value)));
            Assert.Equal(new[] { (1, 10m), (3, 7.68m) }, _documentsDb.GetTable<RetailInvoicePayment>().OrderBy(x => x.RecNo).ToList().Select(x => (x.NacinPlacila, x.Amount)));
            Assert.Throws<Exception>(() => creator.CreateInvoice(Total(17.67m)));
            Assert.Single(_documentsDb.GetTable<RetailInvoice>().ToList());
        }

        [Fact]
        public void ARetailVatInvoiceCarriesThePartnerCodeAndName()
        {
            var data = Invoice("GOODS_SUPPLY", Item<InvoiceItem>("A001", Rate22, 12.2m));
            data.BusinessPartner = Partner("F0001", "PERSON", null);

            var invoice = new RetailVatInvoiceCreator(_codeTablesDb, _documentsDb, _businessYear, _partners).CreateInvoice(data);

            Assert.Equal(("M01", "F0001", "Janez Novak"), (invoice.MPO, invoice.PartnerCode, invoice.PartnerName));
            Assert.Single(_documentsDb.GetTable<RetailVatInvoiceItem>().ToList());
            Assert.Single(_documentsDb.GetTable<RetailVatInvoicePayment>().ToList());
        }

        [Fact]
        public void DeliveryFormsCountDownFromMinusOneAndFallBackToTheYearsPaymentType()
        {
            var creator = new DeliveryFormCreator(_codeTablesDb, _documentsDb, _businessYear, _partners);
            DeliveryForm Form(long? paymentType) => new DeliveryForm
            {
                Number = "DOB-1", DateIssued = "2026-03-10T10:00:00Z", BusinessUnitId = 1, TotalWithTax = 12.2m, PaymentTypeId = paymentType,
                BusinessPartner = Partner("K0001"), DeliveryFormItems = new List<DeliveryFormItem> { Item<DeliveryFormItem>("A001", Rate22, 12.2m) },
            };

            var first = creator.CreateDocument(Form(1));
            var second = creator.CreateDocument(Form(null));

            Assert.Equal((-1L, -2L), (first.DocumentNumber.Value, second.DocumentNumber.Value));
            Assert.Equal(new[] { (-1L, 1), (-2L, 3) }, _documentsDb.GetTable<PointOfSaleDocumentPayment>().OrderBy(x => x.RecNo).ToList().Select(x => (x.DocumentNumber.Value, x.PaymentTypeCode.Value)));
            Assert.Equal(2, _documentsDb.GetTable<PointOfSaleDocumentItem>().Count(x => x.MPO == "M01"));
        }

        [Fact]
        public void ANewPartnerTakesTheNextMpCodeInTheSameWidth()
        {
            var next = BusinessPartnerCreator.CreateBusinessPartner(_codeTablesDb, Partner("", "PERSON", null, "HR"));
            _codeTablesDb.Insert(new BirokratDTOs.BusinessPartner { Code = "MP9999", CountryCode = "SI" });
            _codeTablesDb.Insert(new BirokratDTOs.BusinessPartner { Code = "MPOSTAJA", CountryCode = "SI" });
            var wider = BusinessPartnerCreator.CreateBusinessPartner(_codeTablesDb, Partner("", "COMPANY"));

            Assert.Equal(("MP0010", "HR"), (next.Code, next.CountryCode));
            Assert.Equal("MP10000", wider.Code);
            Assert.Equal(-1, _codeTablesDb.GetTable<BirokratDTOs.BusinessPartner>().Single(x => x.Code == "MP10000").IsLegalPerson);
        }

        [Fact]
        public void AScopeOverTheThreeDatabasesThatIsNotCompletedLeavesNothing()
        {
            using (new TransactionScope())
            using (var codeTablesDb = new BirokratCodeTablesDb(Server, Code))
            using (var documentsDb = new BirokratDocumentsDb(Server, Code))
            using (var closingsDb = new BirokratClosingsDb(Server, Code))
            {
                new WholesaleInvoiceCreator(codeTablesDb, documentsDb, closingsDb, _businessYear, _partners)
                    .CreateInvoice(Invoice("DISTANCE_SALE", Item<InvoiceItem>("A001", RateHr25, 61m, starting: Rate22)));
                codeTablesDb.Insert(new BirokratDTOs.BusinessPartner { Code = "MP0100" });
            }

            Assert.Empty(_documentsDb.GetTable<WholesaleInvoice>().ToList());
            Assert.Empty(_closingsDb.GetTable<BankaZR>().ToList());
            Assert.False(_codeTablesDb.GetTable<BirokratDTOs.BusinessPartner>().Any(x => x.Code == "MP0100"));
        }
    }
}
