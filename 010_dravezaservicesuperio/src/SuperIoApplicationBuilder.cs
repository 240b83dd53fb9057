using draveza.service.superio.ApiEntries;
using Microsoft.AspNetCore.Builder;

namespace draveza.service.superio
{
    public static class SuperIoApplicationBuilder
    {
        /// <summary>
        /// Must run after UseRouting, as Startup.Configure does.
        /// </summary>
        public static IApplicationBuilder AddSuperIoApi(this IApplicationBuilder app)
        {
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapGrpcService<SuperIoGrpcService>();
                //PAYMENT
                endpoints.MapGrpcService<SuperIoPaymentGrpcService>();
            });
            return app;
        }
    }
}
