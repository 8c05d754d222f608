/*
 * Starts the Windows Forms agent: Velopack handles its startup hooks first, then a Serilog logger
 * is set up to write to a monthly log file and to Sentry. Handlers for unhandled exceptions are
 * registered before Form1 runs on the STA thread. Both handlers log at Error level and show the
 * exception message in a box, and Error passes the Sentry threshold.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using Newtonsoft.Json;

using Duende.IdentityModel.Client;
using Serilog;
using Serilog.Events;
using Velopack;

namespace DorleFen.BirokratSyncAgent
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Runs first so Velopack can act on install, update or uninstall launches before
            // logging or the UI start.
            VelopackApp.Build().Run();

            // The log folder sits one level above the executing assembly's directory.
            var logFile = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                @"..\logs", "log.txt");

            // Files roll monthly, each capped at 1,073,741,824 bytes (1 GiB), and at most 31 are
            // kept.
            Log.Logger = new LoggerConfiguration()
                .WriteTo.File(logFile, rollingInterval: RollingInterval.Month, fileSizeLimitBytes: 1_073_741_824, retainedFileCountLimit: 31)
                .WriteTo.Sentry(o =>
                {
                    o.Dsn = "https://00000000000000000000000000000000@o0.ingest.sentry.io/0";
                    // Only Warning and higher events are sent to Sentry.
                    o.MinimumEventLevel = LogEventLevel.Warning;
                })
                .CreateLogger();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Registered before Application.Run, so exceptions raised in the message loop reach
            // these handlers.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnApplicationThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnAppDomainUnhandledException);

            Application.Run(new Form1());
        }

        private static void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;

            Log.Error(ex, "Unhandled AppDomain exception");
            MessageBox.Show(ex.Message, "NAPAKA", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private static void OnApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Log.Error(e.Exception, "Unhandled Thread exception");
            MessageBox.Show(e.Exception.Message, "NAPAKA", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
