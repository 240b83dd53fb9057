using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Threading;
using draveza.tests;
using draveza.toolkit;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(desktop.tests.DesktopRoot))]

namespace desktop.tests
{
    /// <summary>
    /// Temporary roots for the launcher and the supervisor, whose scripts only note their name in
    /// calls.log, and the headless Avalonia session (the supervisor's App, for its Fluent theme).
    /// </summary>
    public static class DesktopRoot
    {
        public static readonly string[] Scripts =
        {
            "run-telemetry-update.sh", "start-services.sh", "stop-services.sh", "start-browser.sh",
            "enable-touch.sh", "reboot.sh", "shutdown.sh"
        };

        public static AppBuilder BuildAvaloniaApp() =>
            AppBuilder.Configure<draveza.supervisor.App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

        public static string New()
        {
            var root = TestRoot.New();
            foreach (var script in Scripts)
            {
                Script(root, script, "");
            }
            return root;
        }

        /// <summary>
        /// An executable script under app/scripts that notes its name, then runs the given lines.
        /// </summary>
        public static string Script(string root, string name, string lines)
        {
            var path = TestRoot.Write(root, Path.Combine("app", "scripts", name),
                $"#!/bin/sh\necho \"$(basename \"$0\")\" >> '{root}/calls.log'\n{lines}\n");
            File.SetUnixFileMode(path, (UnixFileMode)0b111_101_101);
            return path;
        }

        public static string[] Calls(string root)
        {
            var log = Path.Combine(root, "calls.log");
            return File.Exists(log) ? File.ReadAllLines(log) : Array.Empty<string>();
        }

        public static IProjectInformations Info(string root) => new ProjectInformations(new PathProvider(root));

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Waits for a condition, letting the Avalonia dispatcher run meanwhile.
        /// </summary>
        public static async Task Until(Func<bool> condition, int seconds = 60)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Dispatcher.UIThread.RunJobs();
                await Task.Delay(50);
            }
            Assert.True(condition());
        }
    }
}
