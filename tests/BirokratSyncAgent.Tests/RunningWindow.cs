using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Velopack;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// The program's window, on one thread with a message loop that serves every test as
    /// Program.Main's serves the program, after Velopack, against the stand-ins whose addresses
    /// the tests' .config names.
    /// </summary>
    public sealed class RunningWindow : IDisposable
    {
        public const string Service = "http://127.0.0.1:55480/";
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private static readonly HttpClient Http = new HttpClient();
        private static readonly Control Loop;
        private static Exception _error;

        static RunningWindow()
        {
            VelopackApp.Build().Run();
            // Debian's Mono starts the verification address as a file: put the browser stand-in there.
            Process.Start("bash", $"\"{TestDatabases.RepositoryRoot}/stubs/browser.sh\" \"{Environment.CurrentDirectory}\"").WaitForExit();
            var ready = new ManualResetEventSlim();
            Control loop = null;
            var thread = new Thread(() =>
            {
                Application.ThreadException += (sender, e) => _error = e.Exception;
                loop = new Control();
                loop.CreateControl();
                // Debian's Mono drops an error of the window's async handlers, which Windows' loop
                // hands to Application.ThreadException: here it goes to the test as well.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new ReportingContext(SynchronizationContext.Current));
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            Loop = loop;
        }

        public RunningWindow()
        {
            _error = null;
            Loop.Invoke(new Action(() =>
            {
                Form = new Form1();
                Form.Show();
            }));
        }

        public Form1 Form { get; private set; }

        /// <summary>
        /// The folder above the program's, where it keeps its token and SQL server name.
        /// </summary>
        public static string StateFolder => Path.GetDirectoryName(Path.GetDirectoryName(typeof(Form1).Assembly.Location));

        public static string TokenFile => Path.Combine(StateFolder, "token_response.json");

        public static string SqlServerFile => Path.Combine(StateFolder, "sql_server_name.txt");

        public T Get<T>(string field) => (T)OnWindow(() => typeof(Form1).GetField(field, Members).GetValue(Form));

        /// <summary>
        /// Runs the event handler from the message loop, as a click would, without waiting for it.
        /// </summary>
        public void Raise(string handler, params object[] args) => Form.BeginInvoke(new Action(() => typeof(Form1).GetMethod(handler, Members).Invoke(Form, args)));

        public void Click(string handler) => Raise(handler, null, EventArgs.Empty);

        /// <summary>
        /// Runs one of the window's own tasks on its message loop, and waits for it to end.
        /// </summary>
        public void Run(string method, params object[] args)
        {
            var task = (System.Threading.Tasks.Task)OnWindow(() => typeof(Form1).GetMethod(method, Members).Invoke(Form, args));
            WaitFor(() => task.IsCompleted, 120);
            task.GetAwaiter().GetResult();
        }

        public object OnWindow(Func<object> action) => Form.Invoke(action);

        /// <summary>
        /// Double clicks the list box's entry, as a person would.
        /// </summary>
        public void DoubleClick(string listBox, string handler, int index)
        {
            var box = Get<ListBox>(listBox);
            var place = (System.Drawing.Rectangle)OnWindow(() => box.GetItemRectangle(index));
            Raise(handler, box, new MouseEventArgs(MouseButtons.Left, 2, place.X + 2, place.Y + 2, 0));
        }

        /// <summary>
        /// Double clicks the first licence, then the first business year, once each list is shown.
        /// </summary>
        public void ChooseLicenceAndYear()
        {
            WaitFor(() => Items("_licencesListBox").Count == 2);
            DoubleClick("_licencesListBox", "OnLicenseSelected", 0);
            WaitFor(() => Items("_businessYearsListBox").Count == 2);
            DoubleClick("_businessYearsListBox", "OnBusinessYearSelected", 0);
        }

        public void WaitFor(Func<bool> condition, int seconds = 60)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                if (_error != null)
                {
                    throw new Exception("The window failed: " + _error.Message, _error);
                }

                if ((bool)OnWindow(() => condition()))
                {
                    return;
                }

                Thread.Sleep(100);
            }

            throw new TimeoutException("The window did not get there in time; its title is " + OnWindow(() => Form.Text));
        }

        public List<string> Items(string listBox) => Get<ListBox>(listBox).Items.Cast<object>().Select(x => x.ToString()).ToList();

        public void Dispose()
        {
            OnWindow(() => { Form.Close(); Form.Dispose(); return null; });
        }

        /// <summary>
        /// Signs in on the stand-in as the user, the way a device would, and stores the token
        /// where the program reads it.
        /// </summary>
        public static void StoreToken(string username)
        {
            var device = Post("realms/users/device_authorization", new Dictionary<string, string>());
            Http.GetAsync($"{device["verification_uri_complete"]}&username={username}").Result.EnsureSuccessStatusCode();
            var token = Post("realms/users/token", new Dictionary<string, string>
            {
                ["grant_type"] = "urn:ietf:params:oauth:grant-type:device_code",
                ["device_code"] = (string)device["device_code"],
            });
            File.WriteAllText(TokenFile, token.ToString());
        }

        private static JObject Post(string path, Dictionary<string, string> form) =>
            JObject.Parse(Http.PostAsync(Service + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);

        /// <summary>
        /// The stand-in service back at its data file, with nothing received.
        /// </summary>
        public static void ResetService() => Http.PostAsync(Service + "stub/reset", null).Result.EnsureSuccessStatusCode();

        /// <summary>
        /// What the user does on the sign-in stand-in's verification page from now on: approve, deny or wait.
        /// </summary>
        public static void Answer(string answer) => Http.PostAsync(Service + "stub/answer/" + answer, null).Result.EnsureSuccessStatusCode();

        public static void OpenVerificationPage() => Http.GetAsync(Service + "realms/users/device?user_code=BIROKRAT").Result.EnsureSuccessStatusCode();

        public static void ExpireAccessTokens() => Http.PostAsync(Service + "stub/expire", null).Result.EnsureSuccessStatusCode();

        public static JObject Record() => JObject.Parse(Http.GetStringAsync(Service + "stub/record").Result);

        public static void UseSqlServer(string name)
        {
            if (name == null)
            {
                File.Delete(SqlServerFile);
            }
            else
            {
                File.WriteAllText(SqlServerFile, name);
            }
        }

        private sealed class ReportingContext : SynchronizationContext
        {
            private readonly SynchronizationContext _loop;

            public ReportingContext(SynchronizationContext loop) => _loop = loop;

            public override void Post(SendOrPostCallback d, object state) => _loop.Post(x =>
            {
                try
                {
                    d(x);
                }
                catch (Exception e)
                {
                    _error = e;
                }
            }, state);

            public override void Send(SendOrPostCallback d, object state) => _loop.Send(d, state);

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
