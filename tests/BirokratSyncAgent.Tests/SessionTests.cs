/*
 * Tests that drive the program's window through RunningWindow against the stub service at Service.
 * Each test starts signed out, from a reset service with no token file and the test SQL server
 * name stored. It then signs in with the login button, or stores a token with StoreToken before
 * the window opens. Progress is checked by polling the window's title and list contents with
 * WaitFor, because the window's handlers run asynchronously on its own message loop. The last two
 * tests call Form1.MakeRequest directly to check token refresh and how failed responses are turned
 * into exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Net;
using System.Windows.Forms;
using DorleFen.BirokratSyncAgent.Creators;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using Newtonsoft.Json.Linq;
using Xunit;
using static DorleFen.BirokratSyncAgent.Tests.RunningWindow;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// Signing in and choosing a licence and a business year, through the window, against the
    /// service and sign-in stand-in.
    /// </summary>
    public class SessionTests
    {
        /// <summary>
        /// xUnit builds a new SessionTests for every fact, so this runs before each test and no
        /// token, answer or recorded request carries over from an earlier one.
        /// </summary>
        public SessionTests()
        {
            ResetService();
            File.Delete(TokenFile);
            // Tests that need the SQL server prompt remove this file again with
            // UseSqlServer(null).
            UseSqlServer(TestDatabases.Server);
        }

        /// <summary>
        /// The licence choice counts as shown only when the title is set and both licences from the
        /// service data are listed. The check reads controls, so it must be called through WaitFor
        /// or OnWindow on the window's thread.
        /// </summary>
        private static bool ShowsLicences(RunningWindow window) => window.Form.Text == "Izberi licenco" && window.Get<ListBox>("_licencesListBox").Items.Count == 2;

        /// <summary>
        /// The token is stored before the window opens, so the window signs in without the login
        /// button. The caller owns the returned window and must dispose it.
        /// </summary>
        private static RunningWindow SignedIn()
        {
            StoreToken("janez");
            var window = new RunningWindow();
            window.WaitFor(() => ShowsLicences(window));
            return window;
        }


        /// <summary>
        /// With no token file the window opens at "Prijava". Clicking the login button is enough
        /// here because the reset service approves the browser sign-in.
        /// </summary>
        [Fact]
        public void PrijavaSignsInThroughTheBrowserAndShowsTheUsersName()
        {
            using (var window = new RunningWindow())
            {
                window.WaitFor(() => window.Form.Text == "Prijava");

                window.Click("_loginButton_Click");

                window.WaitFor(() => ShowsLicences(window));
                Assert.Equal("janez", window.Get<ToolStripLabel>("_userIdentityName").Text);
                Assert.Equal(new[] { "Trgovina Novak", "Druga licenca" }, window.Items("_licencesListBox"));
            }
        }

        /// <summary>
        /// Answer("wait") keeps the sign-in pending, so the window keeps polling while the test
        /// measures how responsive it stays.
        /// </summary>
        [Fact]
        public void TheWindowAnswersWhilePrijavaWaitsForTheBrowserAndADeniedSignInCanBeTriedAgain()
        {
            Answer("wait");
            using (var window = new RunningWindow())
            {
                window.WaitFor(() => window.Form.Text == "Prijava");
                window.Click("_loginButton_Click");

                // Every 50 ms for three seconds, this times an empty round trip to the message
                // loop and keeps the slowest one. It stays under 500 ms only if the pending
                // sign-in never blocks the window's thread.
                var slowest = TimeSpan.Zero;
                for (var until = DateTime.Now.AddSeconds(3); DateTime.Now < until; Thread.Sleep(50))
                {
                    var asked = DateTime.Now;
                    window.OnWindow(() => null);
                    var took = DateTime.Now - asked;
                    slowest = took > slowest ? took : slowest;
                }

                Assert.True(slowest < TimeSpan.FromMilliseconds(500), "The window was held for " + slowest);
                // From now on the verification page denies, and opening it here makes that denial
                // what the window's next poll hears.
                Answer("deny");
                OpenVerificationPage();
                // The window's next poll, a second later, hears that the sign-in was denied.
                Thread.Sleep(2500);
                // A denied sign-in leaves the window on "Prijava" instead of moving on or failing.
                Assert.Equal("Prijava", window.OnWindow(() => window.Form.Text));

                // After switching to approve, a second click on the same window signs in, which
                // shows that the denied attempt left nothing behind that blocks a retry.
                Answer("approve");
                window.Click("_loginButton_Click");
                window.WaitFor(() => ShowsLicences(window));
            }
        }

        /// <summary>
        /// The token file is compared only after the window is disposed, so the program must have
        /// rewritten the file while it was open.
        /// </summary>
        [Fact]
        public void ARestartRefreshesTheStoredTokenAndGoesStraightToTheLicences()
        {
            StoreToken("janez");
            var stored = File.ReadAllText(TokenFile);

            using (var window = new RunningWindow())
            {
                window.WaitFor(() => ShowsLicences(window));
            }

            Assert.NotEqual(stored, File.ReadAllText(TokenFile));
        }

        /// <summary>
        /// Signing out writes the JSON literal null to the token file instead of deleting it, and
        /// it hides the logout button.
        /// </summary>
        [Fact]
        public void OdjavaForgetsTheTokenAndGoesBackToPrijava()
        {
            using (var window = SignedIn())
            {
                window.Click("_logoutButton_Click");

                window.WaitFor(() => window.Form.Text == "Prijava" && !window.Get<ToolStripButton>("_logoutButton").Visible);
                Assert.Equal("null", File.ReadAllText(TokenFile));
            }
        }

        /// <summary>
        /// The user stored here has no rights. The wait ends when the no-rights label is at child
        /// index 0 of the panel, the front of its z-order.
        /// </summary>
        [Fact]
        public void AUserWithoutRightsSeesTheNoRightsLabel()
        {
            StoreToken("brez");

            using (var window = new RunningWindow())
            {
                window.WaitFor(() => window.Get<Panel>("_licenseChoosingPanel").Controls.GetChildIndex(window.Get<Label>("_noRightsLabel")) == 0);
                Assert.Equal("Nimate pravice za uporabo tega programa.", window.Get<Label>("_noRightsLabel").Text);
            }
        }

        /// <summary>
        /// UseSqlServer(null) removes the server file, so choosing a year must open the "Vnos"
        /// prompt. The value typed into it must end up in the file.
        /// </summary>
        [Fact]
        public void ChoosingALicenceAndAYearAsksForTheSqlServerOnceAndListsThePendingExports()
        {
            UseSqlServer(null);
            using (var window = SignedIn())
            {
                window.ChooseLicenceAndYear();

                Form prompt = null;
                window.WaitFor(() => (prompt = FindPrompt()) != null);
                // The prompt's only text box and only button are used from the window's thread,
                // because they belong to its message loop.
                window.OnWindow(() =>
                {
                    prompt.Controls.OfType<TextBox>().Single().Text = "127.0.0.1,55432";
                    prompt.Controls.OfType<Button>().Single().PerformClick();
                    return null;
                });

                window.WaitFor(() => window.Items("_pendingExportsListBox").Count == 2);
                Assert.Equal(new[] { "1 - 2026-03-10", "2 - 2026-03-11" }, window.Items("_pendingExportsListBox"));
                Assert.Equal("Trgovina Novak: 26", window.Form.Text);
                Assert.Equal("127.0.0.1,55432", File.ReadAllText(SqlServerFile));
            }

            // This searches Application.OpenForms and is called inside WaitFor, so it runs on the
            // window's thread.
            Form FindPrompt() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "Vnos");
        }
    
        /// <summary>
        /// Marks invoice 111 of export 2 as transferred directly on the service, using the access
        /// token the window stored. Then it checks that refreshing fetches the lists again instead
        /// of keeping the old counts.
        /// </summary>
        [Fact]
        public void OsveziReloadsThePendingExports()
        {
            using (var window = SignedIn())
            {
                window.ChooseLicenceAndYear();
                window.WaitFor(() => window.Items("_pendingExportsListBox").Count == 2);
                var token = JObject.Parse(File.ReadAllText(TokenFile));
                var done = new StringContent("[{\"id\": 111, \"status\": \"TRANSFERRED\"}]", Encoding.UTF8, "application/json");
                var request = new HttpRequestMessage(HttpMethod.Post, Service + "api/v1/licenses/1/integrations/birokrat/client/pending_exports/2/invoices/bulk_status_update/") { Content = done };
                request.Headers.Add("Authorization", "Bearer " + token["access_token"]);
                new HttpClient().SendAsync(request).Result.EnsureSuccessStatusCode();

                window.Click("_refreshButton_Click");

                // The second export in the list is export 2, so an invoice count of 0 there means
                // the reloaded data includes the status update.
                window.WaitFor(() => window.Items("_pendingExportsListBox").Count == 2 && window.Get<List<Export>>("_pendingExports")[1].InvoicesCount == 0);
            }
        }

        /// <summary>
        /// Changing the year goes back to the year choice and shows the change-licence button.
        /// Changing the licence goes back to the licence list and hides that button again.
        /// </summary>
        [Fact]
        public void ZamenjavaLicenceAndZamenjavaLetaGoBackToTheirChoice()
        {
            using (var window = SignedIn())
            {
                window.ChooseLicenceAndYear();
                window.WaitFor(() => window.Form.Text == "Trgovina Novak: 26");

                window.Click("_changeBusinessYearButton_Click");
                window.WaitFor(() => window.Form.Text == "Izberi poslovno leto" && window.Get<ToolStripButton>("_changeLicenseButton").Visible);
                window.Click("_changeLicenseButton_Click");
                window.WaitFor(() => ShowsLicences(window) && !window.Get<ToolStripButton>("_changeLicenseButton").Visible);
            }
        }

        /// <summary>
        /// Calls MakeRequest from the test thread and blocks on its task. The result is typed
        /// object so that Assert.Throws can take it as a Func&lt;object&gt;.
        /// </summary>
        private static object Request<T>(RunningWindow window, string endPoint, string method = "GET", string body = null) =>
            window.Form.MakeRequest<T>(new RequestParameters { EndPoint = endPoint, RequestMethod = method, RequestBody = body }).GetAwaiter().GetResult();

        /// <summary>
        /// The first expiry must be handled by a refresh and a retry that succeeds, which rewrites
        /// the token file. With a refresh token the service does not know, the 401 comes out as a
        /// WebException and the token file is set to null.
        /// </summary>
        [Fact]
        public void MakeRequestRefreshesAnExpiredTokenOnceAndClearsOneThatCannotBeRefreshed()
        {
            using (var window = SignedIn())
            {
                var before = File.ReadAllText(TokenFile);
                ExpireAccessTokens();

                var licenses = (List<License>)Request<List<License>>(window, "integrations/birokrat/client/licenses/");

                Assert.Equal(2, licenses.Count);
                Assert.NotEqual(before, File.ReadAllText(TokenFile));

                ExpireAccessTokens();
                File.WriteAllText(TokenFile, "{\"access_token\": \"x\", \"refresh_token\": \"unknown\", \"token_type\": \"Bearer\"}");
                var error = Assert.Throws<WebException>(() => Request<List<License>>(window, "integrations/birokrat/client/licenses/"));
                Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)error.Response).StatusCode);
                Assert.Equal("null", File.ReadAllText(TokenFile));
            }
        }

        /// <summary>
        /// A licence that does not exist returns an error body whose message becomes the
        /// exception's message. A POST answered with no content returns null. An unknown path gives
        /// a 404 without that body and stays a WebException.
        /// </summary>
        [Fact]
        public void MakeRequestTurnsAnErrorsBodyIntoItsDetailsLeavesOtherErrorsWebExceptionsAndANoContentNull()
        {
            using (var window = SignedIn())
            {
                var error = Assert.Throws<Exception>(() => Request<List<BusinessYear>>(window, "licenses/99/integrations/birokrat/client/business_years/"));
                Assert.Equal("Licenca ne obstaja.", error.Message);

                Assert.Null(Request<object>(window, "licenses/1/integrations/birokrat/client/partners_bulk_create_update/", "POST", "[]"));

                var withoutBody = Assert.Throws<WebException>(() => Request<object>(window, "licenses/1/integrations/birokrat/client/unknown/"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)withoutBody.Response).StatusCode);
            }
        }
    }
}
