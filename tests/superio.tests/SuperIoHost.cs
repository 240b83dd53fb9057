using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using draveza.service.superio;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace superio.tests
{
    /// <summary>
    /// Starts the super IO service (010's Startup, settings and NLog.config as shipped) in this
    /// process on a free loopback port, its logs in a temporary DRAVEZA_ROOT.
    /// </summary>
    public sealed class SuperIoHost : IAsyncDisposable
    {
        private readonly IHost _host;
        private readonly string _root;

        public int Port { get; }

        private SuperIoHost(IHost host, string root, int port)
        {
            _host = host;
            _root = root;
            Port = port;
        }

        public static async Task<SuperIoHost> StartAsync(params (string Key, string Value)[] settings)
        {
            // A fresh folder per host, deleted in DisposeAsync.
            var root = Directory.CreateTempSubdirectory("superio-tests").FullName;
            var host = Host.CreateDefaultBuilder()
                .UseContentRoot(AppContext.BaseDirectory)
                .ConfigureAppConfiguration(configuration =>
                {
                    // Not optional: a missing file makes the build throw. Not reloaded on change.
                    configuration.AddJsonFile("Configuration/IoBoardConfiguration.json", false, false);
                    configuration.AddJsonFile("Configuration/IOBoardManagerConf.json", false, false);
                    // Added last, so these keys override both JSON files.
                    configuration.AddInMemoryCollection(settings.Append(("DRAVEZA_ROOT", root))
                        .Select(s => new KeyValuePair<string, string>(s.Item1, s.Item2)));
                })
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    // Port 0 lets the system pick a free port. Only HTTP/2 is offered, since gRPC
                    // over plain text needs it.
                    webBuilder.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0, o => o.Protocols = HttpProtocols.Http2));
                    webBuilder.UseStartup<Startup>();
                })
                .Build();
            await host.StartAsync();
            // The chosen port is known only once the server has started.
            var address = host.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new SuperIoHost(host, root, new Uri(address).Port);
        }

        public async ValueTask DisposeAsync()
        {
            // Stopped before the folder is deleted, so the service no longer writes its logs
            // there.
            await _host.StopAsync();
            _host.Dispose();
            Directory.Delete(_root, true);
        }
    }
}
