using draveza.service.superio.Configuration;
using draveza.service.superio.Infrastructure.Payments.MarsCf330;
using draveza.service.superio.Infrastructure.SuperIoBoard;
using draveza.service.superio.Infrastructure.superIoBoard;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace draveza.service.superio.Infrastructure.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddSuperIoInfrastructure(this IServiceCollection services, IConfiguration configuration)
        {
            //Our configuration items
            services.Configure<IoBoardManagerConf>(configuration.GetSection("IoBoardManagerConf"));

            // TryAdd keeps any earlier ILowLevelWrapper registration. Transient, so every
            // resolution builds a new wrapper and reads FakeBoard again.
            services.TryAddTransient<ILowLevelWrapper>(p =>
            {
                //factory -> SuperIoBoard on real application or Fake on integration
                var ioBoardManagerConf = p.GetRequiredService<IOptions<IoBoardManagerConf>>().Value;

                if (ioBoardManagerConf.FakeBoard)
                {
                    // ActivatorUtilities fills constructor parameters from the container, so the
                    // concrete types need no registration of their own.
                    return ActivatorUtilities.CreateInstance<FakeLowLevelWrapper>(p);
                }

                return ActivatorUtilities.CreateInstance<LowLevelWrapper>(p);
            });

            // Singleton: FakeCF330 is read once, at first resolution, and that instance is shared
            // afterwards.
            services.TryAddSingleton<ICF330LowLevelWrapper>(p =>
            {
                //factory -> Real cf330 loader or fake cf330 loader depending parameter
                var ioBoardManagerConf = p.GetRequiredService<IOptions<IoBoardManagerConf>>().Value;
                if (ioBoardManagerConf.FakeCF330)
                {
                    return ActivatorUtilities.CreateInstance<FakeCF330LowLevelWrapper>(p);
                }

                return ActivatorUtilities.CreateInstance<CF330LowLevelWrapper>(p);
            });


            return services;
        }
    }
}
