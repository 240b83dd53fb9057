using System.Net;
using System.Runtime.InteropServices;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace draveza.service.superio
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureAppConfiguration(configuration =>
                {
                    // Both files are required and are not reloaded on change, so startup fails if
                    // either is missing. Environment variables are added last and override
                    // matching JSON keys.
                    configuration.AddJsonFile("Configuration/IoBoardConfiguration.json", false, false);
                    configuration.AddJsonFile("Configuration/IOBoardManagerConf.json", false, false);
                    configuration.AddEnvironmentVariables();
                })
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.ConfigureKestrel(options =>
                    {
                        // Defaults to all interfaces on port 6000; on Windows it listens only on
                        // loopback, port 6012.
                        var port = 6000;
                        var loopbackAddr = IPAddress.Any;
                        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                        {
                            loopbackAddr = IPAddress.Loopback;
                            port = 6012;
                        }

                        // HTTP/2 only, as gRPC needs it. Without TLS, clients must speak HTTP/2
                        // directly.
                        options.Listen(loopbackAddr, port, listenOptions => { listenOptions.Protocols = HttpProtocols.Http2; });
                    });

                    webBuilder.UseStartup<Startup>();
                });
    }
}
