using draveza.service;
using draveza.service.client;
using draveza.toolkit;
using draveza.toolkit.BlazorWebViewHandler;
using draveza.toolkit.configuration;
using Draveza.Configurator;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Clients.Abstractions;
using ServiceUI.Services.Configuration;
using ServiceUI.Services.Configuration.Abstractions;
using ServiceUI.Services.GUI;
using ServiceUI.Services.GUI.Abstractions;
using ServiceUI.Services.i18n;
using ServiceUI.Services.i18n.Abstractions;
using ServiceUI.Services.Navigation;
using ServiceUI.Services.Navigation.Abstractions;
using ServiceUI.Services.SleepMode;
using ServiceUI.Services.Tools;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Components;
using ServiceUI.Models.Order;
using ServiceUI.Models;

namespace ServiceUI.Services
{
    public static class ServicesHelper
    {
        public const string WinMarketingDirectoryPath = @"E:/draveza/configuration/services/ui/images/newDesign/Marketing";
        public const string UnixMarketingDirectoryPath = "/draveza/configuration/services/ui/images/newDesign/Marketing";
        /// <summary>
        /// Lifetimes matter here. Singletons such as Basket and CycleContext are one instance
        /// shared by every scope, while scoped services are rebuilt per scope.
        /// </summary>
        public static IServiceCollection AddServiceUIServices(this IServiceCollection services)
        {
            services.AddScoped<IAppStepResolver, JsonAppStepConfigurationLoader>();
            services.AddSingleton<Basket>();
            services.AddSingleton<CycleContext>();
            services.AddScoped<INavigationHelper, BlazorNavigationHelper>();
            services.AddScoped<IServicesChecker, DRAVEZAServicesChecker>();
            services.AddScoped<IPaymentClient, PaymentClient>();
            services.AddScoped<IScopedGuiService, ScopedGuiService>();            
            services.AddScoped<FidelityService>();
            services.AddSingleton<IJsonFileResolver, IOJsonFileResolver>();
            services.AddSingleton<IPeakHours, PeakHours>();
            services.AddSingleton<IHardwareChecker, HardwareChecker>();
            services.AddSingleton<IMachinesConfigurationLoader, JsonFileMachinesConfigurationLoader>();
            services.AddSingleton<IProgramsAccess, ProgramsAccess>();
            services.AddSingleton<II18nService, Exceli18nService>();
            services.AddSingleton<ILocalizationUI, LocalizationUI>();
            services.AddSingleton<IGUIService, GUIService>();
            services.AddSingleton<IIsAliveService, IsAliveService>();
            services.AddSingleton<IUiServiceCore, UiServiceCore>();
            // Forwards to the IUiServiceCore registration so both interfaces resolve to the same
            // single instance instead of two.
            services.AddSingleton<IDravezaServiceCore>(provider => provider.GetRequiredService<IUiServiceCore>());

            services.AddSingleton<IWebViewHandler>(provider =>
            {
                // "8080" is handed to the WebViewHandler constructor as an extra argument, and
                // ActivatorUtilities fills the remaining parameters from the container.
                var viewHandler = ActivatorUtilities.CreateInstance<WebViewHandler>(provider, "8080");
                var env = provider.GetRequiredService<IWebHostEnvironment>();
                // Kiosk mode is switched off only in the Development environment.
                viewHandler.Kiosk = !env.IsDevelopment();
                return viewHandler;
            });

            services.AddSingleton<IRemoteOrderManager, RemoteOrderManager>();
            services.AddSingleton<IVoucherProvider, TelemetryVoucherProvider>();
            // Registers the Quartz job factory, the sleep-mode jobs and the worker.
            services.AddSleepMode();
            return services;
        }
    }
}
