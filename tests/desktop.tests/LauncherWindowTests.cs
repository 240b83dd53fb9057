using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using draveza.launcher;
using draveza.service.client;
using draveza.service.payment.configuration.CounterDevice;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace desktop.tests
{
    /// <summary>
    /// The launcher's window and Main, wired as App.SetupDi does. The UI check polls
    /// http://localhost:80/, so these tests answer there while they run.
    /// </summary>
    public class LauncherWindowTests
    {
        /// <summary>
        /// A fixed remaining time that replaces the shutdown.json schedule.
        /// </summary>
        private class ShutdownIn : IShutdown
        {
            public int Milliseconds;
            public int GetRemainingMillisecondsBeforeShutdown() => Milliseconds;
        }

        /// <summary>
        /// The telemetry service: a customer is there for the first IsPaused call only.
        /// </summary>
        private class Telemetry : ServiceTelemetry.ServiceTelemetryBase
        {
            /// <summary>
            /// gRPC calls come in on pool threads, hence the Interlocked count. Only the first call
            /// reports a pause; later calls report none.
            /// </summary>
            public int PausedCalls;

            public override Task<BoolMessage> IsAlive(Empty request, ServerCallContext context) =>
                Task.FromResult(new BoolMessage { Data = true });

            public override Task<BoolMessage> IsPaused(Empty request, ServerCallContext context) =>
                Task.FromResult(new BoolMessage { Data = Interlocked.Increment(ref PausedCalls) == 1 });
        }

        private static async Task<(WebApplication App, int[] Hits)> UiSite()
        {
            // A one-element array gives the handler a slot that Interlocked can update and the
            // caller can read.
            var hits = new int[1];
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            // Port 80 is fixed by the launcher's UI check. Binding fails if anything else already
            // listens there.
            builder.WebHost.ConfigureKestrel(k => k.ListenLocalhost(80));
            var app = builder.Build();
            app.MapGet("/", () => { Interlocked.Increment(ref hits[0]); return "kiosk"; });
            await app.StartAsync();
            return (app, hits);
        }

        private static MainWindow Open(string root, IShutdown shutdown, int telemetryPort)
        {
            var info = DesktopRoot.Info(root);
            var telemetry = new TelemetryClient();
            telemetry.Connect("localhost", telemetryPort);
            // With no shutdown given, the real Shutdown reads shutdown.json, which is 03:00 every
            // day in LauncherRoot.
            var main = new Main(info, shutdown ?? new Shutdown(NullLogger<Shutdown>.Instance, info),
                new Reboot(NullLogger<Reboot>.Instance, info, telemetry), LauncherTests.Orders(info),
                new CounterDeviceConfigurationParser(NullLogger<CounterDeviceConfigurationParser>.Instance, info), telemetry);
            var window = new MainWindow();
            window.Show();
            window.SetMain(main);
            return window;
        }

        [AvaloniaFact]
        public async Task StartingWindowStartsServicesAndBrowserThenCloses()
        {
            var root = LauncherTests.LauncherRoot();
            var (site, hits) = await UiSite();
            await using var _ = site;
            var closed = false;

            // Nothing listens on this port for telemetry.
            var window = Open(root, null, DesktopRoot.FreePort());
            window.Closed += (_, _) => closed = true;

            Assert.Equal("Starting...", ((TextBlock)window.Content).Text);
            await DesktopRoot.Until(() => closed && DesktopRoot.Calls(root).Contains("stop-services.sh"));
            Assert.Equal(new[] { "run-telemetry-update.sh", "start-services.sh", "start-browser.sh", "enable-touch.sh", "stop-services.sh" },
                DesktopRoot.Calls(root));
            // Shows the launcher's UI check reached the site.
            Assert.True(hits[0] > 0);
        }

        [AvaloniaTheory]
        [InlineData(false, "reboot.sh")]
        [InlineData(true, "shutdown.sh")]
        public async Task RebootRequestAndShutdownTimerWaitWhileACustomerIsThere(bool byTimer, string script)
        {
            var root = LauncherTests.LauncherRoot();
            // The kiosk browser runs until the test ends; the launcher lives on meanwhile.
            DesktopRoot.Script(root, "start-browser.sh", $"i=0; while [ ! -f '{root}/browser-exit' ] && [ $i -lt 600 ]; do sleep 0.1; i=$((i+1)); done");
            var telemetry = new Telemetry();
            var (grpc, port) = await draveza.tests.GrpcHost.StartAsync(s => s.AddSingleton(telemetry), a => a.MapGrpcService<Telemetry>());
            await using var grpcApp = grpc;
            var (site, _) = await UiSite();
            await using var siteApp = site;

            // Without the timer, the real Shutdown is used, and only the .reboot request can
            // trigger a script.
            Open(root, byTimer ? new ShutdownIn { Milliseconds = 1500 } : null, port);
            await DesktopRoot.Until(() => DesktopRoot.Calls(root).Contains("start-browser.sh"));
            if (!byTimer)
            {
                // The .reboot file requests a reboot. It must be gone once the reboot script has
                // run.
                File.WriteAllText(Path.Combine(root, ".reboot"), "");
            }

            await DesktopRoot.Until(() => telemetry.PausedCalls >= 1);
            // The first IsPaused answer said a customer is there, so neither script may have run
            // yet.
            Assert.DoesNotContain(script, DesktopRoot.Calls(root));
            await DesktopRoot.Until(() => DesktopRoot.Calls(root).Contains(script));
            // The script only runs after a later call reports no customer.
            Assert.True(telemetry.PausedCalls >= 2);
            var calls = DesktopRoot.Calls(root).ToList();
            Assert.True(calls.IndexOf("stop-services.sh") < calls.IndexOf(script));
            Assert.False(File.Exists(Path.Combine(root, ".reboot")));
            // Ends the start-browser.sh loop, which would otherwise wait up to 600 × 0.1 s = 60 s.
            File.WriteAllText(Path.Combine(root, "browser-exit"), "");
        }
    }
}
