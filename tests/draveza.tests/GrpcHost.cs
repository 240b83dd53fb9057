using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace draveza.tests
{
    /// <summary>
    /// Starts gRPC services in this process on a free loopback port (HTTP/2 without TLS).
    /// </summary>
    public static class GrpcHost
    {
        public static async Task<(WebApplication App, int Port)> StartAsync(Action<IServiceCollection> services, Action<WebApplication> map)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            // Port 0 makes the system pick a free port. gRPC over plain text needs HTTP/2 alone,
            // since no TLS negotiates the protocol.
            builder.WebHost.ConfigureKestrel(k => k.Listen(System.Net.IPAddress.Loopback, 0, o => o.Protocols = HttpProtocols.Http2));
            builder.Services.AddGrpc();
            services(builder.Services);
            var app = builder.Build();
            app.UseRouting();
            map(app);
            await app.StartAsync();
            // Since port 0 was asked for, the real port is read from the bound address once
            // started.
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return (app, new Uri(address).Port);
        }
    }
}
