using draveza.service.Extensions;
using draveza.service.superio.ApiEntries;
using draveza.service.superio.Infrastructure.Middlewares;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace draveza.service.superio
{
    public class Startup
    {
        private IConfiguration _configuration;

        public Startup(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            services.ConfigureClients();
            services.ConfigureApp(_configuration);
            services.ConfigureGrpc();
            services.ConfigureLogging(_configuration);
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(
            IApplicationBuilder app,
            IWebHostEnvironment env,
            IOptions<Configuration.IoBoardManagerConf> conf)
        {
            // The detailed exception page is shown only in the Development environment.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // Routing must come before the lifecycle manager and every UseEndpoints call, or
            // endpoints are never matched.
            app.UseRouting();
            app.AddLifeCycleManager();
            app.AddSuperIoApi();

            // This second UseEndpoints adds the root GET reply next to the gRPC services mapped in
            // AddSuperIoApi.
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapGet("/", async context =>
                {
                    await context.Response.WriteAsync("Communication with gRPC endpoints must be made through a gRPC client. To learn how to create a client, visit: https://go.microsoft.com/fwlink/?linkid=2086909");
                });
            });
        }
    }
}
