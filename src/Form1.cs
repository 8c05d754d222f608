/*
 * Runs the main window of a sync agent that links a server API with local SQL Server accounting
 * databases. The user signs in through the OAuth device flow and picks a license and then a
 * business year. After that, pending export rows move from the server into the local databases,
 * and local items and partners move up to the server. Each view is a docked panel that is brought
 * to the front, in the order MoveToLogin, AfterLogin, MoveToLicenseChoosingView,
 * MoveToBusinessYearChoosingView, OnBusinessYearSelected and GetPendingExports. Every API call
 * goes through MakeRequest, which adds the stored token and retries once after a refresh. The
 * views share _selectedLicense, _selectedBusinessYear and the token and server-name files.
 */
using Duende.IdentityModel.Client;
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;
using DorleFen.BirokratSyncAgent.Creators;
using DorleFen.BirokratSyncAgent.DatabaseAccess;
using DorleFen.BirokratSyncAgent.Helpers;
using DorleFen.BirokratSyncAgent.RequestDTOs;
using DorleFen.BirokratSyncAgent.ResponseDTOs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Windows.Forms;
using Velopack;
using TokenResponse = DorleFen.BirokratSyncAgent.ResponseDTOs.TokenResponse;
using Country = DorleFen.BirokratSyncAgent.BirokratDTOs.Country;

namespace DorleFen.BirokratSyncAgent
{
    public partial class Form1 : Form, IRequestHelper
    {
        /// <summary>
        /// Read once, when the type is first used. MakeRequest puts "api/" straight after this
        /// value with no separator, so the configured URL must end with a slash.
        /// </summary>
        private static readonly string ServerUrl = ConfigurationManager.AppSettings["ServerUrl"];

        /// <summary>
        /// Used only for the identity provider calls: discovery, device authorization, device token
        /// and refresh. API calls build their own HttpWebRequest in MakeRequest.
        /// </summary>
        private readonly HttpClient _client;
        /// <summary>
        /// Null when the update manager reports no current version. MakeRequest then leaves out the
        /// X-Client-Version header.
        /// </summary>
        private readonly string _currentVersion;
        /// <summary>
        /// Built from the UpdateFeedUrl setting and used by CheckForUpdates, and by the constructor
        /// to read the running version.
        /// </summary>
        private readonly UpdateManager _updateManager;

        /// <summary>
        /// Holds the years in the same order as _businessYearsListBox, so a list box index picks
        /// the matching entry here.
        /// </summary>
        private List<BusinessYear> _businessYears;
        /// <summary>
        /// Fetched once by MoveToLogin and kept for the life of the form. Login and RefreshToken
        /// read its endpoints, so they must not run before it is set.
        /// </summary>
        private DiscoveryDocumentResponse _discoveryDocument;
        /// <summary>
        /// Filled in the same order as _licencesListBox, so OnLicenseSelected can map a clicked row
        /// to its license.
        /// </summary>
        private List<License> _licenses;
        /// <summary>
        /// Replaced on each GetPendingExports call. Its order matches _pendingExportsListBox, and
        /// both import handlers walk this list.
        /// </summary>
        private List<Export> _pendingExports;
        /// <summary>
        /// The full business-year record: code, bank account mappings, payment type mappings,
        /// business unit mappings and price-list settings. Every export and import step reads its
        /// Code to open the local databases.
        /// </summary>
        private BusinessYearFull _selectedBusinessYear;
        /// <summary>
        /// Its Id is part of every license-scoped endpoint path, so it must be set before any of
        /// those requests.
        /// </summary>
        private License _selectedLicense;
        /// <summary>
        /// The name is read first from sql_server_name.txt one folder above the executable. If that
        /// file is missing, the copy under ApplicationData\DorleFen is used, and the value is
        /// written to the first location so later reads find it there. The result is null when
        /// neither file exists. The text is returned exactly as stored, without trimming.
        /// </summary>
        private string SqlServerName
        {
            // Each access reads the disk again. OnBusinessYearSelected reads it several times, and
            // every database connection below reads it as well.
            get
            {
                var sqlServerNameFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..", "sql_server_name.txt");
                if (File.Exists(sqlServerNameFilePath))
                {
                    return File.ReadAllText(sqlServerNameFilePath);
                }

                sqlServerNameFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DorleFen", "sql_server_name.txt");
                if (File.Exists(sqlServerNameFilePath))
                {
                    var sqlServerName = File.ReadAllText(sqlServerNameFilePath);
                    this.SqlServerName = sqlServerName;

                    return sqlServerName;
                }

                return null;
            }
            set
            {
                var sqlServerNameFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..", "sql_server_name.txt");
                File.WriteAllText(sqlServerNameFilePath, value);
            }
        }
        /// <summary>
        /// The token lives only on disk and is read again on each access, so every MakeRequest
        /// reads the file. Setting null writes the JSON text "null". The next read then
        /// deserializes it to null from the first path and never looks at the fallback, so after
        /// logout the user counts as signed out.
        /// </summary>
        private TokenResponse TokenResponseV2
        {
            get
            {
                var tokenFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..", "token_response.json");
                if (File.Exists(tokenFilePath))
                {
                    try
                    {
                        return JsonConvert.DeserializeObject<TokenResponse>(File.ReadAllText(tokenFilePath));
                    }
                    catch (Exception)
                    {
                        // A file that is not valid JSON counts as having no token, which sends the
                        // user back to the login view.
                        return null;
                    }
                }

                // The fallback folder here is DORLEFEN\birokrat-sync-agent, not the DorleFen
                // folder used for the SQL server name. When the token is found here, it is copied
                // to the location next to the executable.
                tokenFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORLEFEN", "birokrat-sync-agent", "token_response.json");
                if (File.Exists(tokenFilePath))
                {
                    try
                    {
                        var tokenResponseV2 = JsonConvert.DeserializeObject<TokenResponse>(File.ReadAllText(tokenFilePath));
                        this.TokenResponseV2 = tokenResponseV2;

                        return tokenResponseV2;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                return null;
            }
            set
            {
                var tokenFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..", "token_response.json");
                // Writes to the folder above the executable and overwrites any earlier token.
                // Passing null stores the literal "null".
                File.WriteAllText(tokenFilePath, JsonConvert.SerializeObject(value));
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because MoveToLogin changes the controls it creates.
        /// MoveToLogin is async void, so the constructor returns before the discovery document
        /// arrives.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            _client = new HttpClient();
            _updateManager = new UpdateManager(ConfigurationManager.AppSettings["UpdateFeedUrl"]);
            // Keeps the version in its normalized string form, which MakeRequest sends with each
            // request.
            _currentVersion = _updateManager.CurrentVersion?.ToNormalizedString();

            MoveToLogin();
        }
        /// <summary>
        /// Builds the URL, sends the request and deserializes the reply into TResponse. The sending
        /// and the reading are synchronous calls. The method awaits only the token refresh and the
        /// retry that follows it. Callers here set only EndPoint, RequestMethod and RequestBody, so
        /// ApiVersion, Accept, ContentType and RequestTimeout come from the defaults of
        /// RequestParameters.
        /// </summary>
        public async Task<TResponse> MakeRequest<TResponse>(RequestParameters requestParameters, bool isRetry = false)
        {
            // For example, an ApiVersion of "v1" and an EndPoint of "licenses/5/x/" produce
            // ServerUrl + "api/v1/licenses/5/x/".
            var requestUriString = $"{ServerUrl}api/{requestParameters.ApiVersion}/{requestParameters.EndPoint}";
            if (requestParameters.QueryParameters != null && requestParameters.QueryParameters.Any())
            {
                // Only the values are escaped, not the keys. A pair ("q", "a b") becomes
                // "?q=a%20b", and more pairs are joined with "&".
                requestUriString += "?" + string.Join("&", requestParameters.QueryParameters.Select(x => $"{x.Key}={Uri.EscapeDataString(x.Value)}"));
            }

            var request = (HttpWebRequest)WebRequest.Create(requestUriString);
            request.Method = requestParameters.RequestMethod;
            request.Accept = requestParameters.Accept;
            request.ContentType = requestParameters.ContentType;
            request.Timeout = requestParameters.RequestTimeout;
            // The header takes the form "<TokenType> <AccessToken>". Each TokenResponseV2 access
            // reads the token file again.
            if (this.TokenResponseV2 != null)
            {
                request.Headers.Add(HttpRequestHeader.Authorization, $"{this.TokenResponseV2.TokenType} {this.TokenResponseV2.AccessToken}");
            }

            if (_currentVersion != null)
            {
                request.Headers.Add("X-Client-Version", _currentVersion);
            }

            try
            {
                if (requestParameters.RequestBody != null)
                {
                    // ContentLength is set from the UTF-8 byte count, not the string length. A
                    // character such as "č" counts as two bytes.
                    var bodyBytes = Encoding.UTF8.GetBytes(requestParameters.RequestBody);
                    request.ContentLength = bodyBytes.Length;

                    var requestStream = request.GetRequestStream();
                    requestStream.Write(bodyBytes, 0, bodyBytes.Length);
                    requestStream.Close();
                }

                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    // A 204 reply returns default(TResponse), which is null for the list and
                    // object types used in this form.
                    if (response.StatusCode == HttpStatusCode.NoContent)
                    {
                        return default;
                    }

                    var dataStream = response.GetResponseStream();
                    // Parsing goes through DeserializeJson, which adds the raw text to the
                    // exception if parsing fails.
                    return DeserializeJson<TResponse>(dataStream);
                }
            }
            catch (WebException e)
            {
                // isRetry allows exactly one refresh and one retry for each call. If the refresh
                // fails, it clears the token, the retry is skipped, and the 401 falls through to
                // be rethrown with its diagnostic data.
                if (!isRetry && (e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await this.RefreshToken();

                    if (this.TokenResponseV2 != null)
                    {
                        return await this.MakeRequest<TResponse>(requestParameters, isRetry: true);
                    }
                }

                // These entries go into the exception's Data, so a handler higher up can log which
                // request failed and what it sent.
                e.Data.Add("request_uri", requestUriString);
                e.Data.Add("endpoint", requestParameters.EndPoint);
                e.Data.Add("api_version", requestParameters.ApiVersion);
                e.Data.Add("http_method", requestParameters.RequestMethod);
                e.Data.Add("request_body", requestParameters.RequestBody);

                // A failure with no HTTP response, such as a timeout or a connection error, is
                // rethrown unchanged.
                if (e.Response == null)
                {
                    throw;
                }

                string err;
                // The error body can be read only once, so it is kept in err both for the Data
                // entry and for the parsing below.
                using (Stream stream = e.Response.GetResponseStream())
                using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8))
                {
                    err = sr.ReadToEnd();
                    e.Data.Add("response", err);
                }

                // When the body carries an "errors" array with non-blank "detail" values, the
                // details are joined one per line and thrown as a plain Exception. That exception
                // is no longer a WebException, so callers that branch on HTTP status codes never
                // see it. A body that is no JSON object leaves the WebException as it is.
                JObject errorsObj = null;
                try
                {
                    errorsObj = JObject.Parse(err);
                }
                catch (JsonReaderException)
                {
                }

                if (errorsObj != null && errorsObj.ContainsKey("errors"))
                {
                    // For example, {"errors":[{"detail":"A"},{"detail":" "},{}]} gives the single
                    // line "A". If the list is empty after filtering, the original WebException is
                    // rethrown.
                    var errors = errorsObj["errors"]
                        ?.Select(x => x["detail"]?.Value<string>())
                        .Where(x => !string.IsNullOrWhiteSpace(x))
                        .ToList();
                    if ((errors?.Count ?? 0) > 0)
                    {
                        throw new Exception(string.Join(Environment.NewLine, errors));
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Called from the constructor, from logout and after a 401 in the license view. It shrinks
        /// the window to the login panel and hides the signed-in toolbar items. A stored token is
        /// refreshed before it is used. If the refresh works, the user moves on without pressing
        /// the login button. If it fails, RefreshToken clears the token and the login panel stays.
        /// </summary>
        private async void MoveToLogin()
        {
            if (_discoveryDocument == null)
            {
                // Fetched only on the first call. Later logins reuse the cached endpoints.
                _discoveryDocument = await _client.GetDiscoveryDocumentAsync(ConfigurationManager.AppSettings["DiscoveryDocumentUrl"]);
            }

            SuspendLayout();
            this.Size = new Size(350, 150);
            this._loginPanel.BringToFront();
            this.Text = "Prijava";

            this._userIdentityName.Visible = false;
            this._logoutButton.Visible = false;
            this._changeLicenseButton.Visible = false;
            this._changeBusinessYearButton.Visible = false;
            ResumeLayout();

            this.CenterToScreen();

            // The stored access token may have expired, so it is refreshed first. AfterLogin then
            // reads the username from a fresh token.
            if (TokenResponseV2 != null)
            {
                await this.RefreshToken();

                if (TokenResponseV2 != null)
                {
                    this.AfterLogin(TokenResponseV2);
                }
            }
        }

        /// <summary>
        /// Runs the device authorization flow. It opens the verification page with the user code
        /// already filled in, then polls the token endpoint until the user approves or the server
        /// returns a final error. Only a success writes a token. Every other exit leaves
        /// TokenResponseV2 as it was, which is null when called from the login button.
        /// </summary>
        private async Task Login()
        {
            var response = await _client.RequestDeviceAuthorizationAsync(new DeviceAuthorizationRequest()
            {
                Address = _discoveryDocument.DeviceAuthorizationEndpoint,
                ClientId = "YOUR_CLIENT_ID"
            });

            // Process.Start with a URL opens it in the system's default handler, normally the
            // browser.
            Process.Start(response.VerificationUriComplete);

            Duende.IdentityModel.Client.TokenResponse tokenResponse;
            while (true)
            {
                // Interval is given in seconds, so an interval of 5 waits 5000 ms. The wait also
                // comes before the first poll.
                await Task.Delay(response.Interval * 1000);

                tokenResponse = await _client.RequestDeviceTokenAsync(new DeviceTokenRequest
                {
                    Address = _discoveryDocument.TokenEndpoint,
                    ClientId = "YOUR_CLIENT_ID",
                    DeviceCode = response.DeviceCode
                });

                if (!tokenResponse.IsError)
                {
                    break;
                }

                // "authorization_pending" and "slow_down" keep polling. Any other error ends the
                // login and stores no token.
                if (tokenResponse.Error != "authorization_pending" && tokenResponse.Error != "slow_down")
                {
                    return;
                }
            }

            // Stores only the fields this form uses, in its own TokenResponse type. The setter
            // writes it to the file next to the executable.
            this.TokenResponseV2 = new TokenResponse()
            {
                AccessToken = tokenResponse.AccessToken,
                RefreshToken = tokenResponse.RefreshToken,
                ExpiresIn = tokenResponse.ExpiresIn,
                TokenType = tokenResponse.TokenType
            };
        }

        /// <summary>
        /// Exchanges the stored refresh token for a new token set and replaces the stored one,
        /// including the new refresh token. On any error it clears the stored token. Callers check
        /// TokenResponseV2 afterwards to see whether the user is still signed in. It reads
        /// _discoveryDocument and the stored token, so both must be present.
        /// </summary>
        private async Task RefreshToken()
        {
            var tokenResponse = await _client.RequestRefreshTokenAsync(new RefreshTokenRequest()
            {
                Address = _discoveryDocument.TokenEndpoint,
                ClientId = "YOUR_CLIENT_ID",
                RefreshToken = TokenResponseV2.RefreshToken
            });

            if (!tokenResponse.IsError)
            {
                TokenResponseV2 = new TokenResponse()
                {
                    AccessToken = tokenResponse.AccessToken,
                    RefreshToken = tokenResponse.RefreshToken,
                    ExpiresIn = tokenResponse.ExpiresIn,
                    TokenType = tokenResponse.TokenType
                };
            }
            else
            {
                TokenResponseV2 = null;
            }
        }

        /// <summary>
        /// The device flow is skipped when a token is already stored. AfterLogin runs only if a
        /// token exists after this point, so a login that ends in an error leaves the login panel
        /// on screen.
        /// </summary>
        private async void _loginButton_Click(object sender, EventArgs e)
        {
            if (TokenResponseV2 == null)
            {
                await Login();
            }

            if (TokenResponseV2 != null)
            {
                AfterLogin(TokenResponseV2);
            }
        }

        /// <summary>
        /// Parses the access token as a JWT only to read its "username" claim for the toolbar
        /// label. First throws InvalidOperationException if the claim is missing.
        /// </summary>
        private void AfterLogin(TokenResponse tokenResponse)
        {
            var user = new JwtSecurityTokenHandler().ReadJwtToken(tokenResponse.AccessToken);
            var username = user.Claims.First(claim => claim.Type == "username").Value;
            this._userIdentityName.Text = username;
            this._userIdentityName.Visible = true;
            this._logoutButton.Visible = true;
            // Hidden because the next view is the license chooser itself.
            // MoveToBusinessYearChoosingView shows it again.
            this._changeLicenseButton.Visible = false;

            this.MoveToLicenseChoosingView();
        }

        private void _logoutButton_Click(object sender, EventArgs e)
        {
            // Writes "null" to the token file, so MoveToLogin finds no token and waits for the
            // login button.
            this.TokenResponseV2 = null;
            this.MoveToLogin();
        }

        private void _changeLicenseButton_Click(object sender, EventArgs e)
        {
            this.MoveToLicenseChoosingView();
        }

        /// <summary>
        /// Shows the license chooser and loads the licenses the user may use. A 401 that survives
        /// MakeRequest's own refresh and retry means the session cannot be renewed, so the token is
        /// cleared and the user goes back to login. A 403 shows the no-rights message. Any other
        /// WebException is rethrown. Because the method is async void, that exception reaches the
        /// UI thread's synchronization context instead of a caller.
        /// </summary>
        private async void MoveToLicenseChoosingView()
        {
            SuspendLayout();
            this.Size = new Size(500, 350);
            this._licenseChoosingPanel.BringToFront();
            this.Text = "Izberi licenco";
            this._changeLicenseButton.Visible = false;
            this._changeBusinessYearButton.Visible = false;
            ResumeLayout();

            this.CenterToScreen();

            try
            {
                this._licenses = await this.MakeRequest<List<License>>(
                    new RequestParameters
                    {
                        EndPoint = "integrations/birokrat/client/licenses/",
                        RequestMethod = "GET",
                    });

                this._licencesListBox.BringToFront();
                this._licencesListBox.Items.Clear();
                // The list box holds the License objects themselves, so their ToString decides
                // what the user sees.
                this._licencesListBox.Items.AddRange(this._licenses.Cast<object>().ToArray());
            }
            catch (WebException e)
            {
                if ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    this.TokenResponseV2 = null;
                    this.MoveToLogin();
                }
                else if ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Forbidden)
                {
                    // _noRightsLabel shares the panel with the license list box. Bringing it to the
                    // front hides the list behind the "no rights" message; a successful load brings
                    // the list back.
                    this._noRightsLabel.BringToFront();
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs on a double click. IndexFromPoint returns -1 when the click lands below the last
        /// row. The index is used directly in _licenses because both were filled in the same order.
        /// </summary>
        private void OnLicenseSelected(object sender, MouseEventArgs e)
        {
            var index = this._licencesListBox.IndexFromPoint(e.Location);
            if (index == -1)
            {
                return;
            }

            this._selectedLicense = this._licenses[index];

            this.MoveToBusinessYearChoosingView();
        }

        /// <summary>
        /// Shows the year chooser for _selectedLicense and loads its business years. Unlike the
        /// license view, it catches no errors, so a failed request escapes the async void method.
        /// The change-license button becomes visible so the user can go back.
        /// </summary>
        private async void MoveToBusinessYearChoosingView()
        {
            SuspendLayout();
            this.Size = new Size(500, 350);
            this._businessYearChoosingPanel.BringToFront();
            this.Text = "Izberi poslovno leto";
            this._changeBusinessYearButton.Visible = false;
            this._changeLicenseButton.Visible = true;
            ResumeLayout();

            this.CenterToScreen();

            this._businessYears = await this.MakeRequest<List<BusinessYear>>(
                    new RequestParameters()
                    {
                        EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/business_years/",
                        RequestMethod = "GET",
                    });

            this._businessYearsListBox.Items.Clear();
            this._businessYearsListBox.Items.AddRange(this._businessYears.Cast<object>().ToArray());
        }

        private void _changeBusinessYearButton_Click(object sender, EventArgs e)
        {
            this.MoveToBusinessYearChoosingView();
        }

        /// <summary>
        /// Fetches the full record for the clicked year, which carries the mappings the import
        /// steps need. It then switches to the exports view. If no SQL server name is stored yet,
        /// the user is asked for one. The pending exports load last, once _selectedBusinessYear is
        /// set.
        /// </summary>
        private async void OnBusinessYearSelected(object sender, MouseEventArgs e)
        {
            var index = this._businessYearsListBox.IndexFromPoint(e.Location);
            if (index == -1)
            {
                return;
            }

            var businessYear = await this.MakeRequest<BusinessYearFull>( new RequestParameters
            {
                EndPoint = $"licenses/{this._selectedLicense.Id}/integrations/birokrat/client/business_years/{this._businessYears[index].Id}/",
                RequestMethod = "GET"
            });

            SuspendLayout();

            this._selectedBusinessYear = businessYear;

            // The window title shows the license name, a colon and the year code.
            this.Text = $"{this._selectedLicense.Name}: {this._selectedBusinessYear.Code}";
            this._licenseLabel.Text = $"Licenca: {this._selectedLicense.Name}";
            // A missing name file gives null here, so the label reads just "SQL server: " until
            // the prompt below fills it in.
            this._sqlServerLabel.Text = $"SQL server: {this.SqlServerName}";
            this._selectedBusinessYearLabel.Text = $"Poslovno leto: {this._selectedBusinessYear.Code}";
            this._changeBusinessYearButton.Visible = true;
            this._licenseExportsView.BringToFront();
            this.Size = new Size(750, 600);

            if (string.IsNullOrWhiteSpace(SqlServerName))
            {
                // This is the static two-string helper further down, not Form.ShowDialog. A blank
                // answer or a closed prompt saves nothing, and the name stays unset.
                var sqlServer = ShowDialog("Vnesi ime SQL serverja", "Vnos");
                if (!string.IsNullOrWhiteSpace(sqlServer))
                {
                    this.SqlServerName = sqlServer;
                    this._sqlServerLabel.Text = $"SQL server: {this.SqlServerName}";
                }
            }
            ResumeLayout();

            this.CenterToScreen();

            await this.GetPendingExports();
        }

        /// <summary>
        /// Replaces both _pendingExports and the list box contents in the same order, which the
        /// index lookups in the double-click handler depend on.
        /// </summary>
        private async Task GetPendingExports()
        {
            this._pendingExports = await this.MakeRequest<List<Export>>(
                new RequestParameters
                {
                    EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/business_years/{_selectedBusinessYear.Id}/pending_exports/",
                    RequestMethod = "GET",
                });

            this._pendingExportsListBox.Items.Clear();
            this._pendingExportsListBox.Items.AddRange(this._pendingExports.Cast<object>().ToArray());
        }

        private async void _refreshButton_Click(object sender, EventArgs e)
        {
            await this.GetPendingExports();
        }

        /// <summary>
        /// Builds a small modal prompt with one text box. It returns the text when the prompt
        /// closes with OK, either from the button or from Enter through AcceptButton. Closing it
        /// any other way returns an empty string.
        /// </summary>
        private static string ShowDialog(string text, string caption)
        {
            Form prompt = new Form()
            {
                Width = 500,
                Height = 150,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                Text = caption,
                StartPosition = FormStartPosition.CenterScreen
            };
            Label textLabel = new Label() { Left = 50, Top = 20, Text = text };
            TextBox textBox = new TextBox() { Left = 50, Top = 50, Width = 400 };
            Button confirmation = new Button() { Text = "Ok", Left = 350, Width = 100, Top = 70, DialogResult = DialogResult.OK };
            confirmation.Click += (sender, e) => { prompt.Close(); };
            prompt.Controls.Add(textBox);
            prompt.Controls.Add(confirmation);
            prompt.Controls.Add(textLabel);
            prompt.AcceptButton = confirmation;

            // The Ok button carries DialogResult.OK, so clicking it closes the modal form with
            // that result.
            return prompt.ShowDialog() == DialogResult.OK ? textBox.Text : "";
        }

        /// <summary>
        /// Processes every pending export in list order, one after another, and then reloads the
        /// list. An exception from one export, such as the "Aborted!" raised when the user refuses
        /// a VAT date change, ends the loop before the reload.
        /// </summary>
        private async void _importAllButton_Click(object sender, EventArgs e)
        {
            // _exportsProgressBar counts whole exports, while _rowsProgressBar counts the rows of
            // the current export.
            this._exportsProgressBar.Value = 0;
            // One step per export. With three exports the bar goes 0, 1, 2, 3.
            this._exportsProgressBar.Maximum = this._pendingExports.Count;

            foreach (var pendingExport in this._pendingExports)
            {
                await this.ProcessPendingExport(pendingExport);

                this._exportsProgressBar.Value++;
            }

            await this.GetPendingExports();
        }

        /// <summary>
        /// Processes just the export under the cursor, then reloads the list so the finished export
        /// drops out if the server no longer lists it.
        /// </summary>
        private async void _pendingExportsListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var index = this._pendingExportsListBox.IndexFromPoint(e.Location);
            if (index == -1)
            {
                return;
            }

            var pendingExport = this._pendingExports[index];

            await this.ProcessPendingExport(pendingExport);
            await this.GetPendingExports();
        }

        /// <summary>
        /// Sends each kind of row that the export reports as non-zero to its handler, in a fixed
        /// order. Invoices come before payments, so UpdateInvoicePaymentStatus can find invoices
        /// written earlier in the same export. Each handler advances the row bar once per row. The
        /// bar is then reset to the value before that kind plus the server's count for it. For
        /// example, with 3 invoices and 2 payments out of a total of 5, the bar reads 3 after
        /// invoices and 5 after payments.
        /// </summary>
        private async Task ProcessPendingExport(Export export)
        {
            this._rowsProgressBar.Value = 0;
            this._rowsProgressBar.Maximum = export.TotalCount;

            // A single creator serves every section of this export and is passed on to every
            // document creator built below.
            var businessPartnerCreator = new BusinessPartnerCreator(this);

            if (export.InvoicesCount > 0)
            {
                var oldValue = this._rowsProgressBar.Value;
                await ProcessExportInvoices(export, businessPartnerCreator);
                this._rowsProgressBar.Value = oldValue + export.InvoicesCount;
            }

            if (export.GroupedInvoicesCount > 0)
            {
                var oldValue = this._rowsProgressBar.Value;
                await ProcessExportGroupedInvoices(export, businessPartnerCreator);
                this._rowsProgressBar.Value = oldValue + export.GroupedInvoicesCount;
            }

            if (export.PaymentsCount > 0)
            {
                var oldValue = this._rowsProgressBar.Value;
                await ProcessExportPayments(export, businessPartnerCreator);
                this._rowsProgressBar.Value = oldValue + export.PaymentsCount;
            }

            if (export.GroupedPaymentsCount > 0)
            {
                var oldValue = this._rowsProgressBar.Value;
                await ProcessExportGroupedPayments(export, businessPartnerCreator);
                this._rowsProgressBar.Value = oldValue + export.GroupedPaymentsCount;
            }

            if (export.DailyTotalsCount > 0)
            {
                var oldValue = this._rowsProgressBar.Value;
                await ProcessExportDailyTotals(export, businessPartnerCreator);
                this._rowsProgressBar.Value = oldValue + export.DailyTotalsCount;
            }

            if (export.DeliveryFormsCount > 0)
            {
                var oldValue = this._rowsProgressBar.Value;
                await ProcessExportDeliveryForms(export, businessPartnerCreator);
                this._rowsProgressBar.Value = oldValue + export.DeliveryFormsCount;
            }

            if (export.BankStatementEntryClosingsCount > 0)
            {
                var oldValue = this._rowsProgressBar.Value;
                await ProcessExportBankStatementEntryClosings(export, businessPartnerCreator);
                this._rowsProgressBar.Value = oldValue + export.BankStatementEntryClosingsCount;
            }

            // Puts the bar at its maximum even when no section ran.
            this._rowsProgressBar.Value = export.TotalCount;
        }

        /// <summary>
        /// Opens its own code-tables connection and asks the creator to add any partner it does not
        /// yet find. Each caller runs this before starting its TransactionScope, so the partners
        /// are written outside the scope that covers the rows. Null partners are skipped.
        /// Duplicates are passed on as they are, and the creator decides what to do with them.
        /// </summary>
        private async Task CreateBusinessPartnersIfNeeded(BusinessPartnerCreator creator, IEnumerable<ResponseDTOs.BusinessPartner> businessPartners)
        {
            using var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code);

            foreach (var businessPartner in businessPartners)
            {
                if (businessPartner != null)
                {
                    await creator.CreateBusinessPartnerIfNeeded(codeTablesDb, this._selectedLicense, businessPartner);
                }
            }
        }

        /// <summary>
        /// Moves daily totals page by page. The GET carries no page parameter, so the loop moves on
        /// only when the server stops returning rows whose status has been posted, and it ends on
        /// an empty page. Each daily total becomes one retail invoice, and each VAT invoice inside
        /// it becomes a retail VAT invoice.
        /// </summary>
        private async Task ProcessExportDailyTotals(Export export, BusinessPartnerCreator businessPartnerCreator)
        {
            while (true)
            {
                var data = await this.MakeRequest<PaginatedResponse<ExportDailyTotal>>(
                    new RequestParameters
                    {
                        EndPoint =
                            $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/daily_totals/",
                        RequestMethod = "GET"
                    });

                if (data.Elements.Count == 0)
                {
                    break;
                }

                // The partners come from the VAT invoices inside each daily total, since those are
                // the documents that name a partner here.
                await CreateBusinessPartnersIfNeeded(
                    businessPartnerCreator,
                    data.Elements.SelectMany(x => x.DailyTotal.VatInvoices)
                        .Select(x => x.BusinessPartner));

                // The local writes and the status POST happen inside the scope, and Complete comes
                // only after the POST returns. If a write, a prompt cancel or the POST throws, the
                // scope is disposed without Complete and this page's database writes roll back.
                using (var transaction = new TransactionScope())
                {
                    using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var documentsDb = new BirokratDocumentsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var closingsDb = new BirokratClosingsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    {
                        // The latest VAT report end date marks the period already closed for VAT.
                        // If no report exists the value is null, and no row date is checked.
                        var lastReportClosingDate = closingsDb.GetTable<VATReport>()
                            .Where(x => x.DateTo != null)
                            .Max(x => x.DateTo);
                        var retailInvoiceCreator = new RetailInvoiceCreator(
                            codeTablesDb,
                            documentsDb,
                            _selectedBusinessYear,
                            businessPartnerCreator);
                        var retailVatInvoiceCreator = new RetailVatInvoiceCreator(
                            codeTablesDb,
                            documentsDb,
                            _selectedBusinessYear,
                            businessPartnerCreator);

                        var statusUpdates = new List<ExportRowWithNumberStatusUpdate>();
                        foreach (var row in data.Elements)
                        {
                            this._rowsProgressBar.Value++;

                            DateTime? dateIssuedRewrite = null;
                            // A row dated on or before the closing date is moved to the next day,
                            // but only once the user agrees. For example, a period closed through
                            // the 31st moves a row dated the 15th to the 1st.
                            if (lastReportClosingDate != null && row.DailyTotal.DateIssued.Date <= lastReportClosingDate.Value.Date)
                            {
                                var newDateIssued = lastReportClosingDate.Value.Date.AddDays(1);
                                if (System.Windows.Forms.MessageBox.Show(
                                    $"DDV je obračunan do vključno {lastReportClosingDate}, datum opavljanja je {row.DailyTotal.DateIssued.Date}. A prestavim datum za DDV na {newDateIssued}",
                                    "DDV JE ZAKLJUČEN!",
                                    MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                {
                                    // Cancel raises an exception that leaves the scope uncompleted
                                    // and passes up through ProcessPendingExport, which stops the
                                    // whole import run.
                                    throw new Exception("Aborted!");
                                }

                                dateIssuedRewrite = newDateIssued;
                            }

                            var retailInvoice = retailInvoiceCreator.CreateInvoice(row.DailyTotal, dateIssuedRewrite);

                            foreach (var vatInvoice in row.DailyTotal.VatInvoices)
                            {
                                // Reset for each VAT invoice, so the date change of the daily
                                // total or of an earlier VAT invoice does not carry over. Each VAT
                                // invoice is checked against its own DateOfService.
                                dateIssuedRewrite = null;
                                if (lastReportClosingDate != null && vatInvoice.DateOfService.Date <= lastReportClosingDate.Value.Date)
                                {
                                    var newDateIssued = lastReportClosingDate.Value.Date.AddDays(1);
                                    if (System.Windows.Forms.MessageBox.Show(
                                        $"DDV je obračunan do vključno {lastReportClosingDate}, datum opavljanja je {vatInvoice.DateOfService.Date}. A prestavim datum za DDV na {newDateIssued}",
                                        "DDV JE ZAKLJUČEN!",
                                        MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                    {
                                        throw new Exception("Aborted!");
                                    }

                                    dateIssuedRewrite = newDateIssued;
                                }

                                retailVatInvoiceCreator.CreateInvoice(vatInvoice, dateIssuedRewrite);
                            }

                            // The server is told the number of the retail invoice. The VAT
                            // invoices created with it are not reported separately.
                            statusUpdates.Add(new ExportRowWithNumberStatusUpdate
                            {
                                Id = row.Id,
                                Status = "TRANSFERRED",
                                Number = retailInvoice.Number
                            });
                        }

                        await MakeRequest<object>(
                            new RequestParameters
                            {
                                EndPoint =
                                    $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/daily_totals/bulk_status_update/",
                                RequestMethod = "POST",
                                RequestBody = JsonConvert.SerializeObject(statusUpdates)
                            });
                    }

                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Same paging and transaction pattern as the other handlers, for delivery forms. No VAT
        /// closing date is checked here. The status update carries the local document number as
        /// text.
        /// </summary>
        private async Task ProcessExportDeliveryForms(Export export, BusinessPartnerCreator businessPartnerCreator)
        {
            while (true)
            {
                var data = await this.MakeRequest<PaginatedResponse<ExportDeliveryForm>>(
                    new RequestParameters
                    {
                        EndPoint =
                            $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/delivery_forms/",
                        RequestMethod = "GET"
                    });

                if (data.Elements.Count == 0)
                {
                    break;
                }

                await CreateBusinessPartnersIfNeeded(
                    businessPartnerCreator,
                    data.Elements.Select(x => x.DeliveryForm.BusinessPartner));

                using (var transaction = new TransactionScope())
                {
                    using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var documentsDb = new BirokratDocumentsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    {
                        var deliveryFormCreator = new DeliveryFormCreator(
                            codeTablesDb,
                            documentsDb,
                            _selectedBusinessYear,
                            businessPartnerCreator);

                        var statusUpdates = new List<ExportRowWithNumberStatusUpdate>();
                        foreach (var row in data.Elements)
                        {
                            var document = deliveryFormCreator.CreateDocument(row.DeliveryForm);

                            statusUpdates.Add(new ExportRowWithNumberStatusUpdate
                            {
                                Id = row.Id,
                                Status = "TRANSFERRED",
                                Number = document.DocumentNumber.Value.ToString()
                            });

                            this._rowsProgressBar.Value++;
                        }

                        await MakeRequest<object>(new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/delivery_forms/bulk_status_update/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(statusUpdates)
                        });
                    }

                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Writes bank statement entry closings as rows in the closings table. The bank code comes
        /// from the year's mapping of bank account to code. ToDictionary throws on a duplicate
        /// BankAccountId. An unmapped account throws KeyNotFoundException at the indexer, which
        /// aborts the page before it is committed.
        /// </summary>
        private async Task ProcessExportBankStatementEntryClosings(Export export, BusinessPartnerCreator businessPartnerCreator)
        {
            var bankAccountMappings = _selectedBusinessYear.BankAccountMappings.ToDictionary(x => x.BankAccountId, x => x.Code);

            while (true)
            {
                var data = await this.MakeRequest<PaginatedResponse<ExportBankStatementEntryClosing>>(
                    new RequestParameters
                    {
                        EndPoint =
                            $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/bank_statement_entry_closings/",
                        RequestMethod = "GET"
                    });

                if (data.Elements.Count == 0)
                {
                    break;
                }

                await CreateBusinessPartnersIfNeeded(
                    businessPartnerCreator,
                    data.Elements.Select(x => x.BankStatementEntryClosing.BusinessPartner));

                using (var transaction = new TransactionScope())
                {
                    using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var closingsDb = new BirokratClosingsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    {
                        var statusUpdates = new List<ExportRowStatusUpdate>();

                        foreach (var row in data.Elements)
                        {
                            this._rowsProgressBar.Value++;

                            var bankStatementEntryClosing = row.BankStatementEntryClosing;

                            // May return null, so the partner name and code fall back to null
                            // through the null-conditional operators below.
                            var businessPartner = businessPartnerCreator.GetBusinessPartner(codeTablesDb, bankStatementEntryClosing.BusinessPartner);

                            // Direction "CREDIT" fills VDobro and "DEBIT" fills VBreme. Any other
                            // value leaves both null. DatumVnosa holds the entry time as ten
                            // digits: day, month, two-digit year, hour and minute. JeZR and SIT
                            // are fixed at -1. VrstaDogodka is parsed from the event code, and a
                            // non-numeric code throws FormatException.
                            var insertRow = new BankaZR
                            {
                                Banka = bankAccountMappings[bankStatementEntryClosing.BankAccountId],
                                Datum = Convert.ToDateTime(bankStatementEntryClosing.BookingDate).Date,
                                DatumVnosa = DateTime.Now.ToString("ddMMyyHHmm"),
                                ImePartnerja = businessPartner?.Name,
                                JeZR = -1,
                                SifraPartnerja = businessPartner?.Code,
                                SIT = -1,
                                VDobro = bankStatementEntryClosing.Direction == "CREDIT"
                                    ? bankStatementEntryClosing.Amount
                                    : null,
                                VBreme = bankStatementEntryClosing.Direction == "DEBIT"
                                    ? bankStatementEntryClosing.Amount
                                    : null,
                                VrstaDogodka = int.Parse(bankStatementEntryClosing.BankStatementEvent.Code),
                                Notes = bankStatementEntryClosing.Notes,
                            };

                            // The insert returns the generated identity, which is stored back in
                            // RecNo.
                            insertRow.RecNo = await closingsDb.InsertWithInt32IdentityAsync(insertRow);

                            statusUpdates.Add(new ExportRowStatusUpdate
                            {
                                Id = row.Id,
                                Status = "TRANSFERRED"
                            });
                        }

                        await MakeRequest<object>(new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/bank_statement_entry_closings/bulk_status_update/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(statusUpdates)
                        });
                    }

                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Same pattern as ProcessExportInvoices, but every grouped invoice becomes a wholesale
        /// invoice, with the same check and prompt against the VAT closing date on DateOfService.
        /// </summary>
        private async Task ProcessExportGroupedInvoices(Export export, BusinessPartnerCreator businessPartnerCreator)
        {
            while (true)
            {
                var data = await this.MakeRequest<PaginatedResponse<ExportGroupedInvoice>>(
                    new RequestParameters
                    {
                        EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/grouped_invoices/",
                        RequestMethod = "GET"
                    });

                if (data.Elements.Count == 0)
                {
                    break;
                }

                await CreateBusinessPartnersIfNeeded(
                    businessPartnerCreator,
                    data.Elements.Select(x => x.GroupedInvoice.BusinessPartner));

                using (var transaction = new TransactionScope())
                {
                    using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var documentsDb = new BirokratDocumentsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var closingsDb = new BirokratClosingsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    {
                        var lastReportClosingDate = closingsDb.GetTable<VATReport>()
                            .Where(x => x.DateTo != null)
                            .Max(x => x.DateTo);
                        var wholesaleInvoiceCreator = new WholesaleInvoiceCreator(codeTablesDb, documentsDb, closingsDb, _selectedBusinessYear, businessPartnerCreator);
                        var statusUpdates = new List<ExportRowWithNumberStatusUpdate>();

                        foreach (var row in data.Elements)
                        {
                            this._rowsProgressBar.Value++;

                            DateTime? dateIssuedRewrite = null;
                            if (lastReportClosingDate != null && row.GroupedInvoice.DateOfService.Date <= lastReportClosingDate.Value.Date)
                            {
                                var newDateIssued = lastReportClosingDate.Value.Date.AddDays(1);
                                if (System.Windows.Forms.MessageBox.Show(
                                    $"DDV je obračunan do vključno {lastReportClosingDate}, datum opavljanja je {row.GroupedInvoice.DateOfService.Date}. A prestavim datum za DDV na {newDateIssued}",
                                    "DDV JE ZAKLJUČEN!",
                                    MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                {
                                    throw new Exception("Aborted!");
                                }

                                dateIssuedRewrite = newDateIssued;
                            }

                            var wholesaleInvoice = wholesaleInvoiceCreator.CreateInvoice(row.GroupedInvoice, dateIssuedRewrite);

                            statusUpdates.Add(new ExportRowWithNumberStatusUpdate
                            {
                                Id = row.Id,
                                Status = "TRANSFERRED",
                                Number = wholesaleInvoice.Number
                            });
                        }

                        // Every row in a non-empty page adds an update, so this check passes
                        // whenever the loop reaches this point.
                        if (statusUpdates.Any())
                        {
                            await MakeRequest<object>(
                                new RequestParameters
                                {
                                    EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/grouped_invoices/bulk_status_update/",
                                    RequestMethod = "POST",
                                    RequestBody = JsonConvert.SerializeObject(statusUpdates)
                                });
                        }
                    }

                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Identical to ProcessExportPayments except for the endpoints, so a change to one usually
        /// belongs in both. The mappings are keyed by PaymentTypeId, and ToDictionary throws if the
        /// year holds two mappings for one payment type.
        /// </summary>
        private async Task ProcessExportGroupedPayments(Export export, BusinessPartnerCreator businessPartnerCreator)
        {
            var paymentTypeMappings = _selectedBusinessYear.PaymentTypeMappings.ToDictionary(x => x.PaymentTypeId);

            while (true)
            {
                var data = await this.MakeRequest<PaginatedResponse<ExportPayment>>(
                    new RequestParameters
                    {
                        EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/grouped_payments/",
                        RequestMethod = "GET"
                    });

                if (data.Elements.Count == 0)
                {
                    break;
                }

                await CreateBusinessPartnersIfNeeded(
                    businessPartnerCreator,
                    data.Elements.Select(x => x.BusinessPartner));

                using (var transaction = new TransactionScope())
                {
                    using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var documentsDb = new BirokratDocumentsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var closingsDb = new BirokratClosingsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    {
                        var statusUpdates = new List<ExportRowStatusUpdate>();

                        foreach (var row in data.Elements)
                        {
                            this._rowsProgressBar.Value++;

                            // A payment type with no mapping is reported as ERROR and nothing is
                            // written locally for that row.
                            if (!paymentTypeMappings.TryGetValue(row.PaymentTypeId, out var paymentTypeMapping))
                            {
                                statusUpdates.Add(new ExportRowStatusUpdate
                                {
                                    Id = row.Id,
                                    Status = "ERROR",
                                    StatusDescription = "Manjkajoči podatki za preslikavo plačilnega sredstva!"
                                });
                                continue;
                            }

                            string invoiceBusinessYearCode = row.InvoiceBusinessYearCode;
                            string invoiceNumber = row.InvoiceNumber;
                            int eventCode;
                            // When both the invoice year code and the invoice number are present,
                            // the event code is 1 for an invoice of the selected year and 3 for
                            // any other year. Otherwise the year's configured fallback code is
                            // used, and the invoice reference is cleared. With no fallback, the
                            // row is reported as ERROR. For example, with selected code "B", an
                            // invoice from year "B" gives 1 and from year "A" gives 3.
                            if (string.IsNullOrWhiteSpace(invoiceBusinessYearCode) || string.IsNullOrWhiteSpace(invoiceNumber))
                            {
                                if (string.IsNullOrWhiteSpace(_selectedBusinessYear.EventCodeForPaymentWithoutInvoiceData))
                                {
                                    statusUpdates.Add(new ExportRowStatusUpdate
                                    {
                                        Id = row.Id,
                                        Status = "ERROR",
                                        StatusDescription = "Manjkajoči podatki o računu!"
                                    });
                                    continue;
                                }

                                // A non-numeric fallback code throws FormatException here, which
                                // aborts the page.
                                eventCode = int.Parse(_selectedBusinessYear.EventCodeForPaymentWithoutInvoiceData);
                                invoiceBusinessYearCode = null;
                                invoiceNumber = null;
                            }
                            else
                            {
                                eventCode = invoiceBusinessYearCode == _selectedBusinessYear.Code ? 1 : 3;
                            }

                            var businessPartner = businessPartnerCreator.GetBusinessPartner(codeTablesDb, row.BusinessPartner);

                            // OznakaLeta is set only for payments against another year's invoice.
                            // A current-year payment is stored with no year mark, which
                            // UpdateInvoicePaymentStatus relies on when it sums payments. JeZR is
                            // -1 for a bank transfer and 0 otherwise. Datum is the date part of
                            // row.Timestamp after FromUtcDateTime.
                            var insertRow = new BankaZR
                            {
                                Banka = paymentTypeMapping.BankCode,
                                Datum = row.Timestamp.FromUtcDateTime().Date,
                                DatumVnosa = DateTime.Now.ToString("ddMMyyHHmm"),
                                ImePartnerja = businessPartner.Name,
                                SifraPartnerja = businessPartner.Code,
                                JeZR = paymentTypeMapping.IsBankTransfer ? -1 : 0,
                                SIT = -1,
                                OznakaLeta = invoiceBusinessYearCode != _selectedBusinessYear.Code ? invoiceBusinessYearCode : null,
                                Stevilka = invoiceNumber,
                                NacinPlacilaIndex = (int)paymentTypeMapping.PaymentTypeIndex,
                                VDobro = row.Amount,
                                VrstaDogodka = eventCode,
                            };

                            insertRow.RecNo = await closingsDb.InsertWithInt32IdentityAsync(insertRow);

                            statusUpdates.Add(new ExportRowStatusUpdate
                            {
                                Id = row.Id,
                                Status = "TRANSFERRED"
                            });

                            // Runs after the insert on the same closingsDb connection, so the new
                            // payment is counted in the sum.
                            UpdateInvoicePaymentStatus(documentsDb, closingsDb, invoiceBusinessYearCode, invoiceNumber);
                        }

                        await MakeRequest<object>(new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/grouped_payments/bulk_status_update/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(statusUpdates)
                        });
                    }

                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Moves invoices page by page. INVOICE and STORNO become wholesale invoices, the three
        /// credit note types become credit notes, and any other type is reported as ERROR. Both
        /// document kinds go through the same check and prompt against the VAT closing date.
        /// </summary>
        private async Task ProcessExportInvoices(Export export, BusinessPartnerCreator businessPartnerCreator)
        {
            while (true)
            {
                var data = await this.MakeRequest<PaginatedResponse<ExportInvoice>>(
                    new RequestParameters
                    {
                        EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/invoices/",
                        RequestMethod = "GET"
                    });

                if (data.Elements.Count == 0)
                {
                    break;
                }

                await CreateBusinessPartnersIfNeeded(
                    businessPartnerCreator,
                    data.Elements.Select(x => x.Invoice.BusinessPartner));

                using (var transaction = new TransactionScope())
                {
                    using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var documentsDb = new BirokratDocumentsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var closingsDb = new BirokratClosingsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    {
                        var lastReportClosingDate = closingsDb.GetTable<VATReport>()
                            .Where(x => x.DateTo != null)
                            .Max(x => x.DateTo);
                        var wholesaleInvoiceCreator = new WholesaleInvoiceCreator(codeTablesDb, documentsDb, closingsDb, _selectedBusinessYear, businessPartnerCreator);
                        var creditNoteCreator = new CreditNoteCreator(codeTablesDb, documentsDb, _selectedBusinessYear, businessPartnerCreator);
                        var statusUpdates = new List<ExportRowWithNumberStatusUpdate>();

                        foreach (var row in data.Elements)
                        {
                            this._rowsProgressBar.Value++;

                            var invoice = row.Invoice;

                            switch (invoice.InvoiceType)
                            {
                                case "INVOICE":
                                case "STORNO":
                                {
                                    DateTime? dateIssuedRewrite = null;
                                    if (lastReportClosingDate != null && invoice.DateOfService.Date <= lastReportClosingDate.Value.Date)
                                    {
                                        var newDateIssued = lastReportClosingDate.Value.Date.AddDays(1);
                                        if (System.Windows.Forms.MessageBox.Show(
                                            $"DDV je obračunan do vključno {lastReportClosingDate}, datum opavljanja je {invoice.DateOfService.Date}. A prestavim datum za DDV na {newDateIssued}",
                                            "DDV JE ZAKLJUČEN!",
                                            MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                        {
                                            throw new Exception("Aborted!");
                                        }

                                        dateIssuedRewrite = newDateIssued;
                                    }

                                    var wholesaleInvoice = wholesaleInvoiceCreator.CreateInvoice(invoice, dateIssuedRewrite);

                                    statusUpdates.Add(new ExportRowWithNumberStatusUpdate
                                    {
                                        Id = row.Id,
                                        Status = "TRANSFERRED",
                                        Number = wholesaleInvoice.Number
                                    });
                                    break;
                                }
                                case "CREDIT_NOTE":
                                case "CREDIT_NOTE_UNLINKED":
                                case "CREDIT_NOTE_FINANCIAL":
                                {
                                    DateTime? dateIssuedRewrite = null;
                                    if (lastReportClosingDate != null && invoice.DateOfService.Date <= lastReportClosingDate.Value.Date)
                                    {
                                        var newDateIssued = lastReportClosingDate.Value.Date.AddDays(1);
                                        if (System.Windows.Forms.MessageBox.Show(
                                            $"DDV je obračunan do vključno {lastReportClosingDate}, datum opavljanja je {invoice.DateOfService.Date}. A prestavim datum za DDV na {newDateIssued}",
                                            "DDV JE ZAKLJUČEN!",
                                            MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                        {
                                            throw new Exception("Aborted!");
                                        }

                                        dateIssuedRewrite = newDateIssued;
                                    }

                                    var creditNote = creditNoteCreator.CreateCreditNote(invoice, dateIssuedRewrite);

                                    statusUpdates.Add(new ExportRowWithNumberStatusUpdate
                                    {
                                        Id = row.Id,
                                        Status = "TRANSFERRED",
                                        Number = creditNote.Number
                                    });
                                    break;
                                }
                                // An unsupported type writes nothing locally. The ERROR status
                                // still goes to the server, along with the other rows of the page.
                                default:
                                    statusUpdates.Add(new ExportRowWithNumberStatusUpdate
                                    {
                                        Id = row.Id,
                                        Status = "ERROR",
                                        StatusDescription = "Knjiženje tega dokumenta še ni podprto."
                                    });
                                    break;
                            }
                        }

                        await MakeRequest<object>(new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/invoices/bulk_status_update/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(statusUpdates)
                        });
                    }

                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Moves single payments page by page into bank rows in the closings table. It then brings
        /// the paid amount of the matching current-year wholesale invoice up to date. The rules
        /// match ProcessExportGroupedPayments.
        /// </summary>
        private async Task ProcessExportPayments(Export export, BusinessPartnerCreator businessPartnerCreator)
        {
            var paymentTypeMappings = _selectedBusinessYear.PaymentTypeMappings.ToDictionary(x => x.PaymentTypeId);

            while (true)
            {
                var data = await this.MakeRequest<PaginatedResponse<ExportPayment>>(
                    new RequestParameters
                    {
                        EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/payments/",
                        RequestMethod = "GET"
                    });

                if (data.Elements.Count == 0)
                {
                    break;
                }

                await CreateBusinessPartnersIfNeeded(
                    businessPartnerCreator,
                    data.Elements.Select(x => x.BusinessPartner));

                using (var transaction = new TransactionScope())
                {
                    using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var documentsDb = new BirokratDocumentsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    using (var closingsDb = new BirokratClosingsDb(this.SqlServerName, _selectedBusinessYear.Code))
                    {
                        var statusUpdates = new List<ExportRowStatusUpdate>();

                        foreach (var row in data.Elements)
                        {
                            this._rowsProgressBar.Value++;

                            if (!paymentTypeMappings.TryGetValue(row.PaymentTypeId, out var paymentTypeMapping))
                            {
                                statusUpdates.Add(new ExportRowStatusUpdate
                                {
                                    Id = row.Id,
                                    Status = "ERROR",
                                    StatusDescription = "Manjkajoči podatki za preslikavo plačilnega sredstva!"
                                });
                                continue;
                            }

                            string invoiceBusinessYearCode = row.InvoiceBusinessYearCode;
                            string invoiceNumber = row.InvoiceNumber;
                            int eventCode;
                            if (string.IsNullOrWhiteSpace(invoiceBusinessYearCode) || string.IsNullOrWhiteSpace(invoiceNumber))
                            {
                                if (string.IsNullOrWhiteSpace(_selectedBusinessYear.EventCodeForPaymentWithoutInvoiceData))
                                {
                                    statusUpdates.Add(new ExportRowStatusUpdate
                                    {
                                        Id = row.Id,
                                        Status = "ERROR",
                                        StatusDescription = "Manjkajoči podatki o računu!"
                                    });
                                    continue;
                                }

                                eventCode = int.Parse(_selectedBusinessYear.EventCodeForPaymentWithoutInvoiceData);
                                invoiceBusinessYearCode = null;
                                invoiceNumber = null;
                            }
                            else
                            {
                                eventCode = invoiceBusinessYearCode == _selectedBusinessYear.Code ? 1 : 3;
                            }

                            var businessPartner = businessPartnerCreator.GetBusinessPartner(codeTablesDb, row.BusinessPartner);

                            var insertRow = new BankaZR
                            {
                                Banka = paymentTypeMapping.BankCode,
                                Datum = row.Timestamp.FromUtcDateTime().Date,
                                DatumVnosa = DateTime.Now.ToString("ddMMyyHHmm"),
                                ImePartnerja = businessPartner.Name,
                                SifraPartnerja = businessPartner.Code,
                                JeZR = paymentTypeMapping.IsBankTransfer ? -1 : 0,
                                SIT = -1,
                                OznakaLeta = invoiceBusinessYearCode != _selectedBusinessYear.Code ? invoiceBusinessYearCode : null,
                                Stevilka = invoiceNumber,
                                NacinPlacilaIndex = (int)paymentTypeMapping.PaymentTypeIndex,
                                VDobro = row.Amount,
                                VrstaDogodka = eventCode,
                            };

                            insertRow.RecNo = await closingsDb.InsertWithInt32IdentityAsync(insertRow);

                            statusUpdates.Add(new ExportRowStatusUpdate
                            {
                                Id = row.Id,
                                Status = "TRANSFERRED"
                            });

                            UpdateInvoicePaymentStatus(documentsDb, closingsDb, invoiceBusinessYearCode, invoiceNumber);
                        }

                        await MakeRequest<object>(new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/pending_exports/{export.Id}/payments/bulk_status_update/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(statusUpdates)
                        });
                    }

                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Recomputes how much of a current-year wholesale invoice is paid, from every bank row
        /// pointing at its number. The query matches rows with no year mark or with the current
        /// year's mark, because current-year payments are stored without a mark. It writes the sum
        /// to PlacanoSIT and Vneseno. DatePaid is set to the latest payment date only when the sum
        /// equals Znesek exactly, and is cleared otherwise. For example, for a total of 100,
        /// payments of 60 and then 40 leave DatePaid null after the first and set it to the second
        /// payment's date after the second. The update runs as one SQL statement through LinqToDB's
        /// Set and Update.
        /// </summary>
        private void UpdateInvoicePaymentStatus(BirokratDocumentsDb documentsDb, BirokratClosingsDb closingsDb, string invoiceBusinessYearCode, string invoiceNumber)
        {
            // Calls for another year's invoice, or with the cleared reference of the fallback
            // path, do nothing here unless the selected Code is itself null.
            if (invoiceBusinessYearCode == _selectedBusinessYear.Code)
            {
                var query = closingsDb.GetTable<BankaZR>()
                    .Where(x =>
                        (string.IsNullOrEmpty(x.OznakaLeta) && x.Stevilka == invoiceNumber) ||
                        x.OznakaLeta == invoiceBusinessYearCode && x.Stevilka == invoiceNumber);

                var amountPaid = query.Sum(x => x.VDobro);
                var maxDate = query.Max(x => x.Datum);

                documentsDb.GetTable<WholesaleInvoice>()
                    .Where(x => x.Number == invoiceNumber)
                    .Set(x => x.PlacanoSIT, amountPaid)
                    .Set(x => x.Vneseno, amountPaid)
                    .Set(invoice => invoice.DatePaid, invoice => invoice.Znesek == amountPaid ? maxDate : null)
                    .Update();
            }
        }

        /// <summary>
        /// Sends local items to the server in batches of 50, ordered by RecNo. For each batch it
        /// asks the server which codes are active, collects prices from the mapped price lists, and
        /// posts the items worth sending. Paging resumes after the last RecNo seen, so it does not
        /// depend on offsets. The handler is async void, so exceptions from it, including the
        /// cancel raised for a blank code, reach the UI thread.
        /// </summary>
        private async void ImportItems(object sender, EventArgs e)
        {
            using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
            {
                var itemsQuery = codeTablesDb.GetTable<Item>().OrderBy(x => x.RecNo);
                // First throws InvalidOperationException on an empty table. Subtracting one lets
                // the first page's "RecNo > sinceRecNo" filter include the first row. For example,
                // RecNos starting at 7 give 6.
                var sinceRecNo = itemsQuery.First().RecNo - 1;

                this._rowsProgressBar.Maximum = itemsQuery.Count();
                this._rowsProgressBar.Value = 0;

                // Maps each business unit code to the price lists it feeds, keeping only mappings
                // that have a price list. For example, the pairs (U1, 4), (U1, 9) and (U2, 4) give
                // {U1: [4, 9], U2: [4]}, and priceListIds becomes [4, 9].
                var priceLists = _selectedBusinessYear.BusinessUnitMappings
                    .Where(x => x.PriceListId.HasValue)
                    .GroupBy(x => x.Code)
                    .ToDictionary(x => x.Key, x => x.Select(y => y.PriceListId.Value).ToList());
                var retailCodes = priceLists.Keys.ToList();
                var priceListIds = priceLists.SelectMany(x => x.Value).Distinct().ToList();
                if (_selectedBusinessYear.PriceListForItemPriceId != null)
                {
                    if (!priceListIds.Contains(_selectedBusinessYear.PriceListForItemPriceId.Value))
                    {
                        priceListIds.Add(_selectedBusinessYear.PriceListForItemPriceId.Value);
                    }
                }

                // With no price list configured anywhere, the handler returns before any request
                // is made, and the bar stays at 0.
                if (!priceListIds.Any())
                {
                    return;
                }

                while (true)
                {
                    var updatedItems = itemsQuery.Where(x => x.RecNo > sinceRecNo).Take(50).ToList();
                    if (updatedItems.Count == 0)
                    {
                        break;
                    }

                    sinceRecNo = updatedItems.Last().RecNo;

                    var itemCodes = new List<string>();
                    foreach (var updatedItem in updatedItems)
                    {
                        if (string.IsNullOrWhiteSpace(updatedItem.Code))
                        {
                            // Cancel stops the whole import by throwing
                            // OperationCanceledException. OK leaves this item's code out of the
                            // status request.
                            var result = System.Windows.Forms.MessageBox.Show(
                                $"Artikel (RecNo: {updatedItem.RecNo}) ima neveljavno šifro!",
                                "NEVELJAVNA ŠIFRA",
                                MessageBoxButtons.OKCancel);

                            if (result == DialogResult.Cancel)
                            {
                                throw new OperationCanceledException();
                            }
                            else if (result == DialogResult.OK)
                            {
                                continue;
                            }
                        }

                        itemCodes.Add(updatedItem.Code);
                    }

                    var statuses = await this.MakeRequest<List<ItemStatus>>(
                        new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/items_bulk_statuses/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(new ItemBulkStatusesRequest {ItemCodes = itemCodes}),
                        });

                    // ToDictionary throws if the server returns the same item code twice.
                    var itemActiveStatuses = statuses.ToDictionary(x => x.ItemCode, x => x.Active);

                    // Loads the retail prices for this batch's codes and the mapped business units
                    // only, keyed by the pair (business unit code, item code). A duplicate pair
                    // makes ToDictionary throw.
                    var itemRetailPrices = codeTablesDb.GetTable<ItemRetailPrice>()
                        .Where(x => itemCodes.Contains(x.ItemCode))
                        .Where(x => retailCodes.Contains(x.OznakaMP))
                        .ToDictionary(x => new Tuple<string, string>(x.OznakaMP, x.ItemCode), x => x);

                    var request = new ItemBulkCreateUpdateRequest
                    {
                        PriceListIds = priceListIds,
                        Items = new List<ItemBulkCreateUpdate>()
                    };

                    foreach (var dbItem in updatedItems)
                    {
                        // The local tax rate is divided by 100 before it is sent.
                        var itemBulkCreateUpdate = new ItemBulkCreateUpdate
                        {
                            Code = dbItem.Code,
                            Name = dbItem.Name,
                            UnitName = dbItem.Unit,
                            Active = dbItem.Active,
                            TaxRateValue = dbItem.TaxRateValue / 100,
                            CategoryName = dbItem.CategoryName,
                            EanCode = dbItem.EanCode,
                        };

                        var prices = new Dictionary<long, ItemPrice>();

                        // The item's own price goes to the configured item price list only for
                        // published items that have a price. Math.Round with two decimals rounds
                        // half to even, so 1.125 becomes 1.12.
                        if (_selectedBusinessYear.PriceListForItemPriceId != null && dbItem.Published)
                        {
                            if (dbItem.PriceWithTax != null)
                            {
                                prices[_selectedBusinessYear.PriceListForItemPriceId.Value] =
                                    new ItemPrice
                                    {
                                        PriceList = _selectedBusinessYear.PriceListForItemPriceId.Value,
                                        PriceWithTax = Math.Round(dbItem.PriceWithTax.Value, 2),
                                    };
                            }
                        }

                        // Retail prices fill only the price lists not yet filled. An entry from
                        // the item price list therefore wins. When two business units feed the
                        // same list, the unit enumerated first wins. Inactive retail price rows
                        // and rows without a price are ignored.
                        foreach (var priceList in priceLists)
                        {
                            var key = new Tuple<string, string>(priceList.Key, dbItem.Code);
                            itemRetailPrices.TryGetValue(key, out var dbItemRetailPrice);

                            if (dbItemRetailPrice != null && dbItemRetailPrice.Active)
                            {
                                if (dbItemRetailPrice.PriceWithTax != null)
                                {
                                    foreach (var priceListId in priceList.Value)
                                    {
                                        if (!prices.ContainsKey(priceListId))
                                        {
                                            prices[priceListId] = new ItemPrice
                                            {
                                                PriceList = priceListId,
                                                PriceWithTax = Math.Round(dbItemRetailPrice.PriceWithTax.Value, 2),
                                            };
                                        }
                                    }
                                }
                            }
                        }

                        // An item with no price at all is sent as inactive, whatever the local
                        // flag says.
                        itemBulkCreateUpdate.Active &= prices.Any();

                        if (!itemActiveStatuses.TryGetValue(dbItem.Code, out var activeOnServer))
                        {
                            activeOnServer = false;
                        }

                        // A code the server did not report counts as inactive. An item with no
                        // prices that is not active on the server is left out, since sending it
                        // would only mark it inactive again.
                        if (activeOnServer || prices.Count != 0)
                        {
                            itemBulkCreateUpdate.Prices = prices.Values.ToList();

                            request.Items.Add(itemBulkCreateUpdate);
                        }
                    }

                    if (request.Items.Count > 0)
                    {
                        await MakeRequest<object>(new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/items_bulk_create_update/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(request)
                        });
                    }

                    // Advances by the whole batch, including items left out of the request.
                    this._rowsProgressBar.Value += updatedItems.Count;
                }
            }
        }

        /// <summary>
        /// Sends local business partners to the server in batches of 50, paging by RecNo as
        /// ImportItems does. Country codes are turned into ISO codes through the local country
        /// table. The handler sends every partner with no status check and moves no progress bar.
        /// First throws on an empty partner table.
        /// </summary>
        private async void ImportPartners(object sender, EventArgs e)
        {
            using (var codeTablesDb = new BirokratCodeTablesDb(this.SqlServerName, _selectedBusinessYear.Code))
            {
                var partnersQuery = codeTablesDb.GetTable<BirokratDTOs.BusinessPartner>().OrderBy(x => x.RecNo);
                var sinceRecNo = partnersQuery.First().RecNo - 1;
                while (true)
                {
                    var updatedPartners = partnersQuery.Where(x => x.RecNo > sinceRecNo).Take(50).ToList();
                    if (updatedPartners.Count == 0)
                    {
                        break;
                    }

                    sinceRecNo = updatedPartners.Last().RecNo;

                    var countryCodes = updatedPartners.Select(x => x.CountryCode).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

                    // Looks up only the codes in this batch. A country code that appears twice in
                    // the table makes ToDictionary throw.
                    var countries = codeTablesDb.GetTable<Country>()
                        .Where(x => countryCodes.Contains(x.Code))
                        .ToDictionary(x => x.Code, x => x.IsoCode);

                    var items = updatedPartners.Select(x =>
                        {
                            string countryIsoCode = null;
                            // A blank but non-null code is still looked up. The fallback below
                            // then sends the local code, or the blank, when no ISO code is found.
                            if (x.CountryCode != null)
                            {
                                countries.TryGetValue(x.CountryCode, out countryIsoCode);
                            }

                            return new PartnerBulkCreateUpdate
                            {
                                Code = x.Code,
                                Name = x.Name,
                                Street = x.Street,
                                City = x.City,
                                ZipCode = x.PostalCode,
                                CountryIsoCode = !string.IsNullOrWhiteSpace(countryIsoCode) ? countryIsoCode : x.CountryCode,
                                PartnerType = x.PartnerType,
                                TaxNumber = x.TaxNumber,
                                VatId = x.VatId,
                                TaxPayer = x.TaxPayer,
                                CompanyRegistrationNumber = x.CompanyRegistrationNumber,
                            };
                        })
                        .ToList();

                    await MakeRequest<object>(
                        new RequestParameters
                        {
                            EndPoint = $"licenses/{_selectedLicense.Id}/integrations/birokrat/client/partners_bulk_create_update/",
                            RequestMethod = "POST",
                            RequestBody = JsonConvert.SerializeObject(items)
                        });
                }
            }
        }

        /// <summary>
        /// Typed wrapper around the Type-based overload.
        /// </summary>
        private static T DeserializeJson<T>(Stream input)
        {
            return (T)DeserializeJson(input, typeof(T));
        }

        /// <summary>
        /// Responses are read with DataContractJsonSerializer, while request bodies are written
        /// with Newtonsoft's JsonConvert. The response DTOs therefore follow data-contract mapping
        /// rules, and Newtonsoft attributes have no effect on them.
        /// </summary>
        private static object DeserializeJson(Stream input, Type t)
        {
            using (var memoryStream = new MemoryStream())
            {
                // Buffers the response in memory. The network stream cannot be rewound, and the
                // text is needed again if parsing fails.
                input.CopyTo(memoryStream);
                memoryStream.Position = 0;
                try
                {
                    return new DataContractJsonSerializer(t).ReadObject(memoryStream);
                }
                catch (Exception e)
                {
                    // Rewinds to attach the whole raw body to the exception before rethrowing it.
                    memoryStream.Position = 0;
                    var str = Encoding.UTF8.GetString(memoryStream.ToArray());
                    e.Data.Add("response_string", str);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs the update check synchronously on the UI thread. A null result means no newer
        /// version. After the user says Yes, the update is downloaded and then applied.
        /// ApplyUpdatesAndRestart ends this process and starts the new version, so nothing after it
        /// in this method runs.
        /// </summary>
        private void CheckForUpdates(object sender, EventArgs e)
        {
            var updateInfo = _updateManager.CheckForUpdates();
            if (updateInfo == null)
            {
                MessageBox.Show("Za program ni novih posodobitev.", "Posodobitev", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var result = MessageBox.Show("Na voljo je nova posodobitev. Želite prenesti posodobitev zdaj?", "Posodobitev", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (result == DialogResult.No)
            {
                return;
            }

            _updateManager.DownloadUpdates(updateInfo);
            _updateManager.ApplyUpdatesAndRestart(updateInfo);
        }
    }
}
