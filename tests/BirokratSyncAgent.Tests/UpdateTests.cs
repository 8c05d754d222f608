/*
 * Checks the update command in an installed layout built from the app folder under run. It works
 * by starting UpdateDriver as a separate process, which answers the window's message boxes and
 * prints each one's caption and text. The test reads that output and the files Velopack leaves in
 * the layout's root.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;
using static DorleFen.BirokratSyncAgent.Tests.RunningWindow;

namespace DorleFen.BirokratSyncAgent.Tests
{
    /// <summary>
    /// Pomoč → Preveri za posodobitve in the installed layout (stubs/update-layout.sh) made from the
    /// folder that start.sh lays out (run/app), against the stand-in update feed, driven by
    /// tests/UpdateDriver, which answers the window's message boxes.
    /// </summary>
    public class UpdateTests
    {
        /// <summary>
        /// Runs UpdateDriver with the layout's own mono and returns everything it printed. Output
        /// is read before waiting so the pipe cannot fill, and the driver gets 60 seconds to exit.
        /// </summary>
        private static string Check(string root, string answer)
        {
            var start = new ProcessStartInfo($"{root}/current/mono", $"\"{root}/current/UpdateDriver.exe\" {answer}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var driver = Process.Start(start))
            {
                var output = driver.StandardOutput.ReadToEnd();
                Assert.True(driver.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void ANewerReleaseIsDownloadedAndHandedToTheUpdaterAfterYesAndNoneIsReportedAsSuch()
        {
            var repository = TestDatabases.RepositoryRoot;
            var root = Path.Combine(Path.GetTempPath(), "birokrat-installed");
            Process.Start("bash", $"\"{repository}/stubs/update-layout.sh\" \"{root}\" \"{repository}/run/app\"").WaitForExit();
            // The driver is given a copy of the program's config, so it reads the same service
            // settings as the program.
            File.Copy($"{repository}/tests/UpdateDriver/bin/Debug/net48/UpdateDriver.exe", $"{root}/current/UpdateDriver.exe", true);
            File.Copy($"{root}/current/BirokratSyncAgent.exe.config", $"{root}/current/UpdateDriver.exe.config", true);
            ResetService();
            // With the feed set to offer nothing, the check must report that no update exists and
            // leave no Update.exe.args.
            new HttpClient().PostAsync(Service + "stub/updates/none", null).Result.EnsureSuccessStatusCode();

            Assert.Contains("Posodobitev: Za program ni novih posodobitev.", Check(root, "Yes"));
            Assert.False(File.Exists($"{root}/Update.exe.args"));

            // Resetting the service offers a newer release again. Answering Yes downloads the full
            // package and writes the updater's arguments.
            ResetService();
            Assert.Contains("Posodobitev: Na voljo je nova posodobitev. Želite prenesti posodobitev zdaj?", Check(root, "Yes"));

            var package = $"{root}/packages/BirokratSyncAgent-1.1.0-full.nupkg";
            Assert.True(File.Exists(package));
            var arguments = File.ReadAllLines($"{root}/Update.exe.args");
            Assert.Equal(new[] { "apply", "--package", package }, arguments.Take(3));
            // The value after --rootDir must be the layout's root.
            Assert.Equal(root, arguments.SkipWhile(x => x != "--rootDir").ElementAt(1));
        }
    }
}
