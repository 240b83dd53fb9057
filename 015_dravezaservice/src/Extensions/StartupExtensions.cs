using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace draveza.service.Extensions
{
    public static class StartupExtensions
    {
        public static IServiceCollection ConfigureLifeCycleManager<T>(this IServiceCollection services, string serviceName)
            where T : IDravezaServiceCore
        {
            services.TryAddSingleton<IDravezaServiceCore>(p => p.GetRequiredService<T>());
            services.TryAddScoped(p =>
            {
                var result = ActivatorUtilities.CreateInstance<LifeCycleManager>(p);
                result.ServiceName = serviceName;
                return result;
            });
            return services;
        }

        public static IApplicationBuilder AddLifeCycleManager(this IApplicationBuilder app)
        {
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapGrpcService<LifeCycleManager>();
            });
            return app;
        }
    }
}
