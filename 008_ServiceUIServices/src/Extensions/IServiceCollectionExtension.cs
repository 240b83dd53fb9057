using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Sms;
using ServiceUI.Services.Tools;


namespace ServiceUI.Services.Extensions;

public static class IServiceCollectionExtension
{
    /// <summary>
    /// TryAddSingleton leaves an ISmsService that was registered earlier in place. The other
    /// services are added unconditionally, so calling this twice registers duplicates.
    /// </summary>
    public static IServiceCollection AddUiServices(this IServiceCollection services)
    {
        services.TryAddSingleton<ISmsService, SmsService>();

        services.AddSingleton<HardwareOperationManager>();
        services.AddSingleton<ICountryService, CountryService>();
        services.AddSingleton<ITimerService, TimerService>();
        services.AddSingleton<HardwareCheckerIntervalController>();

        return services;
    }
}
