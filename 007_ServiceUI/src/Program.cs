using ServiceUI.Services;


using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using System;
using System.IO;
using System.Reflection;

namespace ServiceUI
{
    public static class Program
    {

        public static void Main(string[] args)
        {
            var host = CreateHostBuilder(args).Build();

            host.Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
            => Host.CreateDefaultBuilder(args)
            .ConfigureAppConfiguration((builder, conf) =>
            {
                // DRAVEZA_ROOT wins when set; otherwise the root falls back to a fixed folder
                // chosen by platform.
                string dravezaRoot = Environment.GetEnvironmentVariable("DRAVEZA_ROOT") ?? (Environment.OSVersion.Platform == PlatformID.Unix ? "/draveza" : "E:/draveza");
                // Later sources override earlier keys. Relative files resolve next to the
                // executable, not the working directory. Localization, SleepMode and
                // UiConfiguration must exist or start-up fails; every other file may be absent.
                conf.SetBasePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location))
                    .AddJsonFile("Simulator.json", optional: true, reloadOnChange: false)
                    .AddJsonFile("Configuration/Localization/Localization.json", optional: false, reloadOnChange: false)
                    .AddJsonFile("Configuration/SleepMode/SleepMode.json", optional: false, reloadOnChange: false)
                    .AddJsonFile("Configuration/UiConfiguration/UiConfiguration.json", optional: false, reloadOnChange: false);
                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                {
                    // This is the only file that is reloaded when it changes on disk.
                    conf.AddJsonFile("grpc.Windows.json", optional: true, reloadOnChange: true);
                }
                // The UI override comes before the global override, so globaloverride.json wins on
                // keys both define.
                conf.AddJsonFile(Path.Combine(dravezaRoot, "configuration/services/ui/uioverride.json"), optional: true, reloadOnChange: false);
                conf.AddJsonFile(Path.Combine(dravezaRoot, "configuration/services/globaloverride.json"), optional: true, reloadOnChange: false);
                // Static files are added after the overrides, so global.json takes precedence over
                // every earlier file.
                conf.AddJsonFile(Path.Combine(dravezaRoot, "static/configuration/services/ui/staticConfiguration.json"), optional: true, reloadOnChange: false);
                conf.AddJsonFile(Path.Combine(dravezaRoot, "static/configuration/global.json"), optional: true, reloadOnChange: false);
                // Environment variables come last and override every file.
                conf.AddEnvironmentVariables();
            })
            .ConfigureWebHostDefaults(webBuilder =>
            {
                // Ports are fixed in code. Pages use HTTP/1.1 only, and the gRPC port uses HTTP/2
                // only, because gRPC needs HTTP/2. On Windows both ports listen on loopback (8080
                // and 6007); elsewhere they listen on all interfaces (80 and 6000).
                webBuilder.ConfigureKestrel(options =>
                {
                    if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                    {
                        options.Listen(System.Net.IPAddress.Loopback, 8080, listenOptions =>
                        {
                            listenOptions.Protocols = Microsoft.AspNetCore.Server.Kestrel.Core.HttpProtocols.Http1;
                        });

                        options.Listen(System.Net.IPAddress.Loopback, 6007, listenOptions =>
                        {
                            listenOptions.Protocols = Microsoft.AspNetCore.Server.Kestrel.Core.HttpProtocols.Http2;
                        });
                    }
                    else
                    {
                        options.ListenAnyIP(80, listenOptions =>
                        {
                            listenOptions.Protocols = Microsoft.AspNetCore.Server.Kestrel.Core.HttpProtocols.Http1;
                        });

                        options.ListenAnyIP(6000, listenOptions =>
                        {
                            listenOptions.Protocols = Microsoft.AspNetCore.Server.Kestrel.Core.HttpProtocols.Http2;
                        });
                    }
                });
                webBuilder.UseStartup<Startup>();
            });
    }
}
