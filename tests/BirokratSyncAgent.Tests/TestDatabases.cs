/*
 * Shared helpers for the tests. They find the repository root, rebuild the stub databases with a
 * script, and build response DTOs filled with fixed sample values. Rates, partners, items,
 * invoices and a business year are built from plain object initialisers, so each call returns new
 * objects that a test can change without affecting other tests. Their ids and codes match one
 * another; for example, the distance-sale mappings in BusinessYear use tax rate id 3, which is
 * RateHr25's id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using Npgsql;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// The stand-in databases (stubs/db) and the service data that the tests share.
    /// </summary>
    public static class TestDatabases
    {
        /// <summary>
        /// The SQL server name that the SessionTests constructor writes to the program's server
        /// file.
        /// </summary>
        public const string Server = "127.0.0.1,55432";

        /// <summary>
        /// Walks up from the test binaries' folder until a folder contains BirokratSyncAgent.slnx.
        /// If no ancestor has it, dir becomes null and the loop throws.
        /// </summary>
        public static string RepositoryRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "BirokratSyncAgent.slnx")))
                {
                    dir = dir.Parent;
                }

                return dir.FullName;
            }
        }

        /// <summary>
        /// Creates BIRO{code}1, 3 and 5 anew with the sample data.
        /// </summary>
        public static void Reset(string code)
        {
            // The script path is relative, so it must run with the repository root as its working
            // directory.
            var process = Process.Start(new ProcessStartInfo("bash", $"stubs/db/start-db.sh {code}")
            {
                WorkingDirectory = RepositoryRoot,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Standard output is read to the end before WaitForExit, so a full output pipe cannot
            // keep the script from exiting.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new Exception("stubs/db/start-db.sh failed");
            }

            // The databases have just been recreated, so pooled connections to the old ones are
            // dropped before any test opens a new connection.
            NpgsqlConnection.ClearAllPools();
        }

        public static TaxRate Rate(long id, decimal value) => new TaxRate { Id = id, Value = value };

        /// <summary>
        /// The ids 1, 2 and 3 are the TaxRateId values that BusinessYear's mappings refer to.
        /// </summary>
        public static readonly TaxRate Rate22 = Rate(1, 0.22m), Rate95 = Rate(2, 0.095m), RateHr25 = Rate(3, 0.25m);

        /// <summary>
        /// The id comes from code.GetHashCode, so equal codes give equal ids within one run. The
        /// alpha-3 code is simply the alpha-2 code with "X" appended, e.g. "SI" becomes "SIX".
        /// </summary>
        public static BusinessPartner Partner(string code, string type = "COMPANY", string taxNumber = "12345678", string alpha2 = "SI") => new BusinessPartner
        {
            Id = code.GetHashCode(), Code = code, Name = "Podjetje d.o.o.", Street = "Glavna 1", City = "Ljubljana", ZipCode = "1000",
            TaxNumber = taxNumber, PartnerType = type, Country = Country(alpha2),
        };

        public static Country Country(string alpha2) => new Country { Alpha2Code = alpha2, Alpha3Code = alpha2 + "X", NumericCode = "000" };

        /// <summary>
        /// The net price is the gross divided by one plus the rate, rounded to cents. For example,
        /// a gross of 12.20 at 0.22 gives 12.20 / 1.22 = 10.00. The starting rate defaults to the
        /// same rate.
        /// </summary>
        public static T Item<T>(string code, TaxRate rate, decimal gross, decimal quantity = 1, TaxRate starting = null) where T : BaseInvoiceItem, new() => new T
        {
            ItemCode = code, ItemType = "GOODS", TaxRate = rate, StartingTaxRate = starting ?? rate, Quantity = quantity,
            RealTotalPriceWithTax = gross, RealTotalPriceWithoutTax = Math.Round(gross / (1 + rate.Value), 2),
        };

        /// <summary>
        /// The total and the single payment of type 1 are both the sum of the items' gross prices,
        /// so the invoice is always fully paid.
        /// </summary>
        public static Invoice Invoice(string supplyType, params InvoiceItem[] items) => new Invoice
        {
            DateIssuedUtc = "2026-03-10T09:30:00Z", DateOfServiceUtc = "2026-03-09T00:00:00Z", DateDueString = "2026-03-20T00:00:00Z",
            InvoiceType = "INVOICE", Number = "2026-0001", ReferenceNumber = "SI00 1", SupplyType = supplyType, BusinessUnitId = 1,
            BusinessPartner = Partner("K0001"), InvoiceItems = items.ToList(), TotalWithTax = items.Sum(x => x.RealTotalPriceWithTax),
            Payments = new List<DailyTotalPayment> { new DailyTotalPayment { PaymentTypeId = 1, Amount = items.Sum(x => x.RealTotalPriceWithTax) } },
        };

        public static BusinessYearFull BusinessYear(string code) => new BusinessYearFull
        {
            Id = 1, Code = code, EventCodeForPaymentWithoutInvoiceData = "5", DeliveryFormPaymentTypeId = 2, UseExemptSupplyItemMapping = true,
            ItemMappings = new List<ItemMapping>
            {
                new ItemMapping { SupplyType = "EXEMPT_SUPPLY", ItemType = "GOODS", TaxRateId = 1, ItemCode = "IZV22" },
                new ItemMapping { SupplyType = "DISTANCE_SALE", ItemType = "GOODS", TaxRateId = 3, ItemCode = "ROD22" },
            },
            DistanceSaleTaxRateMappings = new List<DistanceSaleTaxRateMapping> { new DistanceSaleTaxRateMapping { TaxRateId = 3, BankCode = "DDV-HR", PaymentTypeIndex = 7 } },
            BusinessUnitMappings = new List<BusinessUnitMapping> { new BusinessUnitMapping { BusinessUnitId = 1, Code = "01", PriceListId = 11 } },
            RetailPaymentTypeMappings = new List<RetailPaymentTypeMapping>
            {
                new RetailPaymentTypeMapping { PaymentTypeId = 1, Code = "1" },
                new RetailPaymentTypeMapping { PaymentTypeId = 2, Code = "3" },
            },
            PaymentTypeMappings = new List<PaymentTypeMapping>(),
            BankAccountMappings = new List<BankAccountMapping>(),
        };
    }
}
