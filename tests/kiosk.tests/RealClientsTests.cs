using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using draveza.model;
using draveza.service.client;
using Xunit;

namespace kiosk.tests
{
    /// <summary>
    /// The kiosk with its simulators off: its real gRPC clients call the back-end stand-in
    /// (stubs/BackEndServices) on the ports of draveza-root's compose file.
    /// </summary>
    [Collection("kiosk")]
    public class RealClientsTests
    {
        /// <summary>
        /// Every simulator is off, so each service is reached through its real gRPC client.
        /// </summary>
        private static readonly Dictionary<string, string> SimulatorsOff = new()
        {
            ["Simulator__StatisticsSimulator"] = "false",
            ["Simulator__TelemetrySimulator"] = "false",
            ["Simulator__HotFolderSimulator"] = "false",
            ["Simulator__PaymentSimulator"] = "false",
            ["Simulator__HardwareSimulator"] = "false",
            ["Simulator__ReceiptSimulator"] = "false"
        };

        private static Process StartBackEnd(string root)
        {
            // The stub's Debug build has to exist already, because nothing here builds it.
            var folder = Path.Combine(Kiosk.RepoRoot, "stubs", "BackEndServices", "bin", "Debug", "net10.0");
            var start = new ProcessStartInfo("dotnet", Path.Combine(folder, "BackEndServices.dll"))
            {
                WorkingDirectory = folder,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.Environment["DRAVEZA_ROOT"] = root;
            var process = Process.Start(start);
            // Output is read only so the pipes never fill and block the stub.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        [Fact]
        public async Task PaidWashByCardThroughTheRealClients()
        {
            var root = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // The stub gets only the compose file, for its ports, and the peak program file.
            foreach (var file in new[] { "app/docker-compose.yml", "static/configuration/programs-peak.json" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
                File.Copy(Path.Combine(Kiosk.RepoRoot, "draveza-root", file), Path.Combine(root, file));
            }
            using var backEnd = StartBackEnd(root);
            try
            {
                // This is a fixed wait for the stub to start listening; there is no readiness
                // check.
                await Task.Delay(3000);
                using var kiosk = new Kiosk(SimulatorsOff);
                using var browser = new Browser();
                PaymentTests.ChooseOneClickWash(browser);
                browser.ClickText(".payment-mean-btn", "Carte bancaire");
                browser.WaitForPath("/payment");
                browser.ClickText(".draveza-btn", "Payer");
                browser.WaitForPath("/optin", 30);
                browser.ClickText(".draveza-btn", "Suivant");
                browser.WaitForText("Remplissez la machine");
                browser.Screenshot("end-real-clients");

                var statistics = new StatisticsClient();
                // Ports 6004 for statistics and 6001 for hardware are the stub's ports.
                statistics.Connect("127.0.0.1", 6004);
                var transaction = await statistics.GetLastTransaction();
                Assert.Equal(MachineType.Washer, transaction.Type);
                Assert.Equal("CreditCard", transaction.MoneyDetails[0].MeanOfPayment);
                // A card payment pays exactly the total.
                Assert.Equal(transaction.TotalPrice, transaction.PayedPrice);
                var hardware = new HardwareClient();
                hardware.Connect("127.0.0.1", 6001);
                // Washer 1 has just been started, so it is no longer available.
                Assert.False(await hardware.IsMachineAvailable("1"));
            }
            finally
            {
                // This runs even on failure, so the stub never keeps its ports into the next test.
                backEnd.Kill(true);
                backEnd.WaitForExit();
            }
        }
    }
}
