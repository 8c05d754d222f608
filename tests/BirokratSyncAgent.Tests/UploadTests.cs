/*
 * Tests of the item and partner uploads. The window comes from the ChosenYear base class, and the
 * checks use what the stub service recorded. Posts clicks a handler and waits until exactly two
 * posts to the endpoint are recorded, since the sample data fills two batches. It then returns
 * their bodies, which the tests index by code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using static DorleFen.BirokratSyncAgent.Tests.RunningWindow;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// "Uvozi artikle v DorleFen" and "Uvozi partnerje v DorleFen" through the window, with what
    /// the service stand-in received.
    /// </summary>
    public class UploadTests : ChosenYear
    {
        private List<JToken> Posts(string endPoint, string handler)
        {
            Window.Click(handler);
            // The count must reach exactly two. A third batch would keep the wait going until it
            // times out.
            Window.WaitFor(() => Record()["posts"].Count(x => ((string)x["path"]).EndsWith(endPoint)) == 2);
            return Record()["posts"].Where(x => ((string)x["path"]).EndsWith(endPoint)).Select(x => x["body"]).ToList();
        }

        /// <summary>
        /// Each item post carries its items under "items". Codes must be unique across both
        /// batches, or ToDictionary throws.
        /// </summary>
        private Dictionary<string, JToken> SentItems() =>
            Posts("/items_bulk_create_update/", "ImportItems").SelectMany(x => x["items"]).ToDictionary(x => (string)x["code"]);

        /// <summary>
        /// Prices are rendered as "list=price" joined by commas, e.g. "11=12.2,12=13", so a whole
        /// price set is compared as one string.
        /// </summary>
        private static string Prices(JToken item) => string.Join(",", item["prices"].Select(x => $"{x["price_list"]}={x["price_with_tax"]}"));

        [Fact]
        public void UvoziArtikleSendsThePricedAndKnownItemsInBatchesOfFifty()
        {
            var items = SentItems();

            // The status lookups are posted in batches of 50 and 5, which together cover the 55
            // rows the progress bar counts.
            Window.WaitFor(() => Window.Get<ProgressBar>("_rowsProgressBar").Value == 55);
            var asked = Record()["posts"].Where(x => ((string)x["path"]).EndsWith("/items_bulk_statuses/")).Select(x => x["body"]["item_codes"].Count());
            Assert.Equal(new[] { 50, 5 }, asked);
            // Of the codes not starting with "B", only A001 to A004 and A006 are sent, and 45 "B"
            // items fill the remaining batch rows.
            Assert.Equal(new[] { "A001", "A002", "A003", "A004", "A006" }, items.Keys.Where(x => !x.StartsWith("B")));
            Assert.Equal(45, items.Keys.Count(x => x.StartsWith("B")));
            Assert.Equal(("11=12.2,12=13", "11=5.48", "11=99.99"), (Prices(items["A001"]), Prices(items["A002"]), Prices(items["A003"])));
            Assert.Equal(("Stol", "kos", 0.22m, true), ((string)items["A001"]["name"], (string)items["A001"]["unit_name"], (decimal)items["A001"]["tax_rate_value"], (bool)items["A001"]["active"]));
            Assert.Equal(new long[] { 11, 12 }, Record()["posts"].First(x => ((string)x["path"]).EndsWith("/items_bulk_create_update/"))["body"]["price_list_ids"].Select(x => (long)x));
        }

        [Fact]
        public void TheItemsOwnPriceWinsOverARetailPriceForTheSameList()
        {
            // Item A004 is sent with only the price 50 for list 11.
            Assert.Equal("11=50", Prices(SentItems()["A004"]));
        }

        /// <summary>
        /// A005 and A007 are not sent at all, while A006 is sent inactive with an empty price list.
        /// </summary>
        [Fact]
        public void AnUnknownItemWithoutPricesIsLeftOutWhileAKnownOneIsSentInactive()
        {
            var items = SentItems();

            Assert.False(items.ContainsKey("A005") || items.ContainsKey("A007"));
            Assert.Equal((false, ""), ((bool)items["A006"]["active"], Prices(items["A006"])));
        }

        /// <summary>
        /// A partner post's body is the array of partners itself, so each body is flattened
        /// directly.
        /// </summary>
        private Dictionary<string, JToken> SentPartners() =>
            Posts("/partners_bulk_create_update/", "ImportPartners").SelectMany(x => x).ToDictionary(x => (string)x["code"]);

        [Fact]
        public void UvoziPartnerjeSendsEveryPartnerInBatchesOfFiftyWithItsCountrysIsoCode()
        {
            var partners = SentPartners();

            // Fifty-three partners are sent, which takes two batches of at most fifty.
            Assert.Equal(53, partners.Count);
            var company = partners["K0001"];
            Assert.Equal(("Podjetje d.o.o.", "COMPANY", "SI", "12345678", true, "1234567000"),
                ((string)company["name"], (string)company["partner_type"], (string)company["country_iso_code"], (string)company["tax_number"], (bool)company["tax_payer"], (string)company["company_registration_number"]));
            Assert.Equal(("HR", "PERSON"), ((string)partners["MP0009"]["country_iso_code"], (string)partners["MP0009"]["partner_type"]));
        }

        [Fact]
        public void APartnersCountryFallsBackToTheLocalCode()
        {
            var partners = SentPartners();

            // Both partners' countries come out as their local codes "XK" and "ZZ".
            Assert.Equal(("XK", "ZZ"), ((string)partners["K0002"]["country_iso_code"], (string)partners["F0002"]["country_iso_code"]));
        }
    }
}
