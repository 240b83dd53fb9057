using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using draveza.launcher;
using draveza.launcher.ActionManagement;
using draveza.launcher.actions;
using draveza.launcher.parser;
using draveza.tests;
using draveza.toolkit;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace desktop.tests
{
    public class LauncherTests
    {
        /// <summary>
        /// The patch is later read back as name "patch", from 1.0.0 to 1.1.0, as the first test
        /// asserts, so the name and the entry name inside the archive must keep this pattern.
        /// </summary>
        private const string Archive = "patch_script_1.0.0_1.1.0.zip";

        /// <summary>
        /// A launcher root: the scripts, shutdown.json and a telemetry configuration whose
        /// actions and reviews live under data/.
        /// </summary>
        public static string LauncherRoot()
        {
            var root = DesktopRoot.New();
            // The folder paths use the {DravezaData} placeholder; the helpers below build and read
            // orders under root/data/actions and reviews under root/data/reviews, so it must lead
            // to root/data.
            TestRoot.Write(root, "configuration/services/telemetry/configuration.json",
                "{\"Folder\":{\"ActionsFolderPath\":\"{DravezaData}/actions\",\"Review\":{\"SavedReviewFolderPath\":\"{DravezaData}/reviews\",\"LastReviewDataPath\":\"{DravezaData}/reviews/last.json\"}}}");
            TestRoot.Write(root, "configuration/shutdown.json", Week(_ => "03:00"));
            // Created up front so that an update with no orders still finds an actions folder.
            Directory.CreateDirectory(Path.Combine(root, "data", "actions"));
            return root;
        }

        /// <summary>
        /// Maps every day name to a time, e.g. Week(_ =&gt; "03:00") gives
        /// {"Sunday":"03:00","Monday":"03:00",...}.
        /// </summary>
        private static string Week(Func<DayOfWeek, string> time) =>
            JsonSerializer.Serialize(Enum.GetValues<DayOfWeek>().ToDictionary(d => d.ToString(), time));

        /// <summary>
        /// The order update as App.SetupDi wires it.
        /// </summary>
        public static OrderManagement Orders(IProjectInformations info)
        {
            var parser = new TelemetryParser(info);
            var reviews = new ReviewManager(NullLogger<ReviewManager>.Instance, parser);
            return new OrderManagement(NullLogger<OrderManagement>.Instance, parser,
                new PatchInstallationAction(NullLogger<PatchInstallationAction>.Instance, info, parser, reviews),
                new ServiceTelemetryController(NullLogger<ServiceTelemetryController>.Instance, info));
        }

        private static async Task<bool> Update(string root)
        {
            // Update() does not block, and the result only arrives through the event. TrySetResult
            // keeps a second raise from throwing.
            var done = new TaskCompletionSource<bool>();
            var orders = Orders(DesktopRoot.Info(root));
            // Subscribed before Update() so that an event raised at once is not missed.
            orders.OnUpdateFinishedEvent += success => done.TrySetResult(success);
            orders.Update();
            // Throws TimeoutException if the event never comes, so the test fails instead of
            // hanging.
            return await done.Task.WaitAsync(TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// A Ready_ patch order of today, as the telemetry service leaves it: action.json and,
        /// unless left out, the archive in data/ with the patch script inside.
        /// </summary>
        private static string ReadyOrder(string root, string script, int retries, bool archive = true, DateTime? orderDay = null)
        {
            // The installation date is today, so the recorded patch's PlanedInstallationDate
            // equals DateTime.Today.
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            // Layout: actions/<order day>/<Status>_<Type>_<ActionId>_<guid>. The Guid keeps two
            // orders of one root apart.
            var folder = Path.Combine(root, "data", "actions", (orderDay ?? DateTime.Today).ToString("yyyy-MM-dd"), "Ready_PatchInstallation_A1_" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            if (archive)
            {
                using var zip = ZipFile.Open(Path.Combine(folder, "data", Archive), ZipArchiveMode.Create);
                using var writer = new StreamWriter(zip.CreateEntry("patch_script_1.0.0_1.1.0.sh").Open());
                writer.Write("#!/bin/sh\n" + script + "\n");
            }
            // JsonParameters is itself a JSON string, nested as text inside action.json.
            var parameters = JsonSerializer.Serialize(new { Path = "/remote/" + Archive, MinimumVersion = "1.0.0", InstallationDate = today });
            File.WriteAllText(Path.Combine(folder, "action.json"), JsonSerializer.Serialize(new
            {
                ActionId = "A1", ActionType = "PatchInstallation", MachineName = "kiosk", JsonParameters = parameters,
                MassActionId = "M1", NbRetriesLeft = retries, IsLiveAction = false, ExecutionDate = DateTime.Now
            }));
            return folder;
        }

        /// <summary>
        /// Only the status prefix changes, e.g. ".../Ready_PatchInstallation_A1_&lt;guid&gt;"
        /// becomes ".../Done_PatchInstallation_A1_&lt;guid&gt;".
        /// </summary>
        private static string Renamed(string folder, string status) =>
            Path.Combine(Path.GetDirectoryName(folder), Path.GetFileName(folder).Replace("Ready_", status + "_"));

        private static int RetriesLeft(string folder) =>
            JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "action.json"))).RootElement.GetProperty("NbRetriesLeft").GetInt32();

        private static JsonElement[] Reviews(string root) =>
            Directory.GetFiles(Path.Combine(root, "data", "reviews")).Select(f => JsonDocument.Parse(File.ReadAllText(f)).RootElement).ToArray();

        [Fact]
        public async Task ReadyPatchOrderIsInstalledReviewedAndMarkedDone()
        {
            var root = LauncherRoot();
            // The script writes next to itself, and the assertion looks in the order's data
            // folder, so it must run from there.
            var folder = ReadyOrder(root, "echo applied > \"$(dirname \"$0\")/applied.txt\"", 3);

            Assert.True(await Update(root));

            var done = Renamed(folder, "Done");
            Assert.False(Directory.Exists(folder));
            Assert.True(File.Exists(Path.Combine(done, "data", "applied.txt")));
            // Even a successful attempt uses up one retry: 3 becomes 2.
            Assert.Equal(2, RetriesLeft(done));
            var patch = Assert.Single(DesktopRoot.Info(root).GetPatches());
            Assert.Equal(("patch", "1.0.0", "1.1.0", DateTime.Today), (patch.Name, patch.MinimumVersion, patch.NewVersion, patch.PlanedInstallationDate));
            var review = Assert.Single(Reviews(root));
            Assert.Equal(("A1", "OK"), (review.GetProperty("ActionId").GetString(), review.GetProperty("Status").GetString()));
            Assert.Contains("run-telemetry-update.sh", DesktopRoot.Calls(root));
        }

        [Fact]
        public async Task FailedPatchScriptLeavesTheOrderReadyForAnotherTry()
        {
            var root = LauncherRoot();
            var folder = ReadyOrder(root, "exit 1", 3);

            await Update(root);

            Assert.True(Directory.Exists(folder));
            // A failure with retries left keeps the Ready_ name and the archive, so the next
            // update tries again.
            Assert.Equal(2, RetriesLeft(folder));
            Assert.True(File.Exists(Path.Combine(folder, "data", Archive)));
            Assert.Empty(DesktopRoot.Info(root).GetPatches());
        }

        [Fact]
        public async Task OrderOfLastDecemberIsNotTakenForAFutureOne()
        {
            var root = LauncherRoot();
            // 31 December has a later month and day than any other date this year, yet as last
            // year's date it is past and must run.
            var folder = ReadyOrder(root, "exit 0", 3, orderDay: new DateTime(DateTime.Today.Year - 1, 12, 31));

            await Update(root);

            Assert.True(Directory.Exists(Renamed(folder, "Done")));
        }

        [Fact]
        public async Task OrderFailingOnItsLastTryIsMarkedErrorWithAKoReview()
        {
            var root = LauncherRoot();
            // With one retry and no archive, the only attempt fails and none is left.
            var folder = ReadyOrder(root, "", 1, archive: false);

            await Update(root);

            Assert.True(Directory.Exists(Renamed(folder, "Error")));
            Assert.Equal("KO", Assert.Single(Reviews(root)).GetProperty("Status").GetString());
        }

        [Theory]
        [InlineData("exit 0", true)]
        [InlineData("exit 3", false)]
        public async Task TelemetryUpdateScriptRunsAndItsResultEndsTheUpdate(string end, bool expected)
        {
            var root = LauncherRoot();
            DesktopRoot.Script(root, "run-telemetry-update.sh", end);

            Assert.Equal(expected, await Update(root));
            Assert.Equal(new[] { "run-telemetry-update.sh" }, DesktopRoot.Calls(root));
        }

        [Fact]
        public void ShutdownIsDueAtTheTimeSetForItsDay()
        {
            var root = LauncherRoot();
            var due = DateTime.Now.AddHours(2);
            // Other days say midnight: today's has passed, so only the day of "due" can give 2 h.
            TestRoot.Write(root, "configuration/shutdown.json", Week(d => d == due.DayOfWeek ? due.ToString("HH:mm") : "00:00"));

            var ms = new Shutdown(NullLogger<Shutdown>.Instance, DesktopRoot.Info(root)).GetRemainingMillisecondsBeforeShutdown();

            // The file keeps only HH:mm, which drops up to 59 s of "due". The rest of the 61 s is
            // slack for time spent. Example: due at 14:37:45 is written "14:37", which is 2 h
            // minus 45 s.
            Assert.InRange(ms, 2 * 3600_000 - 61_000, 2 * 3600_000);
        }
    }
}
