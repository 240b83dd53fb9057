using draveza.toolkit;

using draveza.toolkit.BlazorWebViewHandler;

using ServiceUI.Services;
using draveza.service.Extensions;
using ServiceUI.Services.Grpc;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using draveza.service.hardware;
using System.Runtime.InteropServices;
using Microsoft.Extensions.FileProviders;

namespace ServiceUI
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            services.ConfigureApp(Configuration);
            services.ConfigureLogging(Configuration);
            services.ConfigureAppsServices();
            services.ConfigureBlazor();
            services.AddServiceUIServices();
            services.ConfigureGrpc();
            services.ConfigureClients();
            services.AddHealthChecks();

            services.AddHostedService<draveza.service.hardware.InitializeHostedService>();
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IProjectInformations projectInfo)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                // Outside Development, an unhandled error re-executes the request on the /Error
                // path.
                app.UseExceptionHandler("/Error");
            }
            // wwwroot is registered first, so its files take precedence over files with the same
            // path in the configuration folder.
            app.UseStaticFiles();

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Files in this folder are served from the site root, for example a file x.json
                // answers /x.json.
                var serviceUiCfgFolderPath = projectInfo.GetServiceConfigurationFolder("ui");

                // Serves static data from the ui service configuration folder
                app.UseStaticFiles(new StaticFileOptions
                {
                     FileProvider = new PhysicalFileProvider(serviceUiCfgFolderPath),
                     RequestPath = ""
                });
            }

            // Static files are matched before routing, so a matching file never reaches the Blazor
            // or gRPC endpoints.
            app.UseRouting();
            app.AddLifeCycleManager();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapBlazorHub();
                // The fallback has the lowest routing priority, so it sends only unmatched paths
                // to _Host and never shadows the gRPC routes.
                endpoints.MapFallbackToPage("/_Host");
                endpoints.MapGrpcService<GrpcUIService>();
            });
        }
    }
}
