using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.Creators;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using LinqToDB;
using Newtonsoft.Json.Linq;
using Xunit;
using static DorleFen.BirokratSyncAgent.Tests.RunningWindow;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// Processing the pending exports through the window, into the stand-in databases, with the
    /// statuses that the service stand-in received (stubs/DorleFenServer/data.json, export 1 and 2).
    /// </summary>
    public class ExportTests : ChosenYear
    {
        private void Process(params string[] kinds)
        {
            var export = Window.Get<List<Export>>("_pendingExports")[0];
            var partners = new BusinessPartnerCreator(Window.Form);
            foreach (var kind in kinds)
            {
                Window.Run("ProcessExport" + kind, export, partners);
            }
        }

        private static JObject Statuses(string kind) =>
            new JObject(((JObject)Record()["statuses"]).Properties().Where(x => x.Name.StartsWith($"1/{kind}/")));

        private static IEnumerable<string> Transferred(string kind) =>
            Statuses(kind).Properties().Where(x => (string)x.Value["status"] == "TRANSFERRED").Select(x => $"{x.Value["id"]}:{x.Value["number"]}");

        private static string Error(string kind, int id) => (string)Statuses(kind)[$"1/{kind}/{id}"]?["status_description"];

        private List<BankaZR> Bank() => ClosingsDb.GetTable<BankaZR>().OrderBy(x => x.RecNo).ToList();

        [Fact]
        public void InvoicesBecomeWholesaleInvoicesAndCreditNotes()
        {
            Process("Invoices");

            Assert.Equal(new[] { "101:00001", "102:00002", "103:00003", "104:00004", "105:00001", "107:00005" }, Transferred("invoices"));
            var invoices = DocumentsDb.GetTable<WholesaleInvoice>().OrderBy(x => x.Number).ToList();
            Assert.Equal(new int?[] { null, 1, 5, 8, null }, invoices.Select(x => x.NadaljnaProdaja));
            Assert.Equal(new[] { "K0001", "K0001", "MP0010", "MP0009", "K0001" }, invoices.Select(x => x.PartnerCode));
            Assert.Equal(("HR", -12.2m), (invoices[3].VATCountryCode, invoices[4].Znesek.Value));
            var oss = DocumentsDb.GetTable<WholesaleInvoiceItem>().Single(x => x.Stevilka == "00004");
            Assert.Equal(("A001", "H1", 25m), (oss.ItemCode, oss.SifraDavka, oss.ProcentDavka.Value));
            Assert.Equal(-24.4m, DocumentsDb.GetTable<CreditNote>().Single().Znesek);
            Assert.Equal(("DDV-HR", -37.5m, "00003"), Bank().Select(x => (x.Banka, x.VDobro.Value, x.Stevilka)).Single());
        }

        [Fact]
        public void AnUnsupportedInvoiceTypeIsReportedAsError()
        {
            Process("Invoices");

            Assert.Equal("Knjiženje tega dokumenta še ni podprto.", Error("invoices", 106));
            Assert.False(DocumentsDb.GetTable<WholesaleInvoice>().Any(x => x.Opomba == "A-106"));
        }

        [Fact]
        public void AnUnknownPartnerIsFoundByTaxNumberOrCreatedWithTheNextMpCodeAndPostedBack()
        {
            Process("Invoices");

            var codes = Record()["posts"].Where(x => ((string)x["path"]).EndsWith("/update_code/"))
                .Select(x => $"{((string)x["path"]).Split('/')[9]}:{x["body"]["code"]}");
            Assert.Equal(new[] { "502:K0001", "503:MP0010" }, codes);
            var created = CodeTablesDb.GetTable<BirokratDTOs.BusinessPartner>().Single(x => x.Code == "MP0010");
            Assert.Equal(("Marko Kranjc", "AT", "8010"), (created.Name, created.CountryCode, created.PostalCode));
        }

        [Fact]
        public void GroupedInvoicesBecomeWholesaleInvoices()
        {
            Process("GroupedInvoices");

            Assert.Equal(new[] { "301:00001" }, Transferred("grouped_invoices"));
            var invoice = DocumentsDb.GetTable<WholesaleInvoice>().Single();
            Assert.Equal(("F0001", 29.88m, new DateTime(2026, 3, 10)), (invoice.PartnerCode, invoice.Znesek.Value, invoice.DateDue.Value));
            Assert.Equal(new[] { "A001", "A002" }, DocumentsDb.GetTable<WholesaleInvoiceItem>().OrderBy(x => x.Zaporedje).Select(x => x.ItemCode));
        }

        [Fact]
        public void PaymentsBecomeBankRowsWithTheirEventCodesAndYearMarkers()
        {
            Process("Payments");

            Assert.Equal(new[] { "201:", "202:", "204:", "205:" }, Transferred("payments"));
            Assert.Equal(new (string, int, int, string, string)[] { ("NLB", -1, 1, null, "00001"), ("NLB", -1, 1, null, "00001"), ("BLAG", 0, 5, null, null), ("NLB", -1, 3, "25", "00042") },
                Bank().Select(x => (x.Banka, x.JeZR, x.VrstaDogodka.Value, x.OznakaLeta, x.Stevilka)));
        }

        [Fact]
        public void APaymentWithoutAMappingIsReportedAsError()
        {
            Process("Payments");

            Assert.Equal("Manjkajoči podatki za preslikavo plačilnega sredstva!", Error("payments", 203));
            Assert.DoesNotContain(Bank(), x => x.VDobro == 10m);
        }

        [Fact]
        public void AFullPaymentSetsTheDatePaidWhileAPartialOneLeavesItEmpty()
        {
            Process("Invoices", "Payments", "GroupedPayments");

            var paid = DocumentsDb.GetTable<WholesaleInvoice>().Where(x => x.Number == "00001" || x.Number == "00002").OrderBy(x => x.Number).ToList();
            Assert.Equal((132.95m, new DateTime(2026, 3, 12)), (paid[0].PlacanoSIT.Value, paid[0].DatePaid.Value));
            Assert.Equal((50m, (DateTime?)null), (paid[1].PlacanoSIT.Value, paid[1].DatePaid));
        }

        [Fact]
        public void GroupedPaymentsBecomeBankRows()
        {
            Process("GroupedPayments");

            Assert.Equal(new[] { "401:" }, Transferred("grouped_payments"));
            Assert.Equal(("BLAG", 50m, 1, "00002"), Bank().Select(x => (x.Banka, x.VDobro.Value, x.VrstaDogodka.Value, x.Stevilka)).Single());
        }

        [Fact]
        public void ADailyTotalBecomesARetailInvoiceWithARetailVatInvoiceForEachVatInvoiceInside()
        {
            Process("DailyTotals");

            Assert.Equal(new[] { "601:00001" }, Transferred("daily_totals"));
            Assert.Equal(("M01", 17.68m, "DT-601"), DocumentsDb.GetTable<RetailInvoice>().ToList().Select(x => (x.MPO, x.Znesek.Value, x.OriginalDocumentNumber)).Single());
            Assert.Equal(new[] { 10m, 7.68m }, DocumentsDb.GetTable<RetailInvoicePayment>().OrderBy(x => x.RecNo).Select(x => x.Amount));
            Assert.Equal(("K0001", "VR-601"), DocumentsDb.GetTable<RetailVatInvoice>().ToList().Select(x => (x.PartnerCode, x.OriginalDocumentNumber)).Single());
            Assert.Single(DocumentsDb.GetTable<RetailVatInvoiceItem>().ToList());
        }

        [Fact]
        public void DeliveryFormsBecomePointOfSaleDocumentsWithOnePayment()
        {
            Process("DeliveryForms");

            Assert.Equal(new[] { "701:-1", "702:-1" }, Transferred("delivery_forms"));
            Assert.Equal(new[] { ("M01", 1), ("M02", 3) }, DocumentsDb.GetTable<PointOfSaleDocumentPayment>().OrderBy(x => x.RecNo).ToList().Select(x => (x.MPO, x.PaymentTypeCode.Value)));
            Assert.Equal(new[] { "DOB-701", "DOB-702" }, DocumentsDb.GetTable<PointOfSaleDocument>().OrderBy(x => x.RecNo).Select(x => x.Komentar));
            Assert.Equal(2, DocumentsDb.GetTable<PointOfSaleDocumentItem>().Count());
        }

        [Fact]
        public void BankStatementClosingsBecomeCreditAndDebitBankRows()
        {
            Process("BankStatementEntryClosings");

            Assert.Equal(new[] { "801:", "802:" }, Transferred("bank_statement_entry_closings"));
            Assert.Equal(new (string, decimal?, decimal?, int, string)[] { ("NLB", 50m, null, 7, "K0001"), ("NLB", null, 20m, 8, null) },
                Bank().Select(x => (x.Banka, x.VDobro, x.VBreme, x.VrstaDogodka.Value, x.SifraPartnerja)));
        }

        [Fact]
        public void ADoubleClickedExportIsProcessedAndLeavesTheList()
        {
            Window.DoubleClick("_pendingExportsListBox", "_pendingExportsListBox_MouseDoubleClick", 0);

            Window.WaitFor(() => Window.Items("_pendingExportsListBox").SequenceEqual(new[] { "2 - 2026-03-11" }), 120);
            Assert.Equal(19, Window.Get<ProgressBar>("_rowsProgressBar").Value);
            Assert.Equal(19, ((JObject)Record()["statuses"]).Count);
        }

        [Fact]
        public void UvoziVseProcessesEveryListedExportAndEmptiesTheList()
        {
            Window.Click("_importAllButton_Click");

            Window.WaitFor(() => Window.Items("_pendingExportsListBox").Count == 0, 120);
            Assert.Equal((2, 2), (Window.Get<ProgressBar>("_exportsProgressBar").Value, Window.Get<ProgressBar>("_rowsProgressBar").Value));
            Assert.Equal(21, ((JObject)Record()["statuses"]).Count);
            Assert.Equal(new[] { "00007" }, DocumentsDb.GetTable<WholesaleInvoice>().Where(x => x.Opomba == "R-111").Select(x => x.Number));
            Assert.Equal(-2L, DocumentsDb.GetTable<PointOfSaleDocument>().Single(x => x.Komentar == "DOB-711").DocumentNumber);
        }
    }
}
