using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using draveza.launcher.ActionManagement;
using draveza.service.client;
using draveza.service.payment.configuration.CounterDevice;
using draveza.toolkit;
using draveza.launcher.custom.processing;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using System;
using draveza.launcher.actions;
using draveza.launcher.parser;

namespace draveza.launcher
{
    public class App : Application
    {
        /// <summary>
        /// Key names within the Grpc:Telemetry section of appsettings.
        /// </summary>
        private static readonly string HOST_SETTING_KEY = "Host";
        private static readonly string PORT_SETTING_KEY = "Port";
        private IServiceProvider _serviceProvider;
        private IConfiguration Configuration { get; set; }
        
        public override void Initialize()
        {
            // Must run before the XAML load and framework setup, because
            // OnFrameworkInitializationCompleted resolves services from _serviceProvider.
            SetupDi();
            
            AvaloniaXamlLoader.Load(this);
        }

        

        public override void OnFrameworkInitializationCompleted()
        {
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                var mainWindow = _serviceProvider.GetRequiredService<MainWindow>();
                // SetMain calls Update at once, so the order update starts before the window is
                // shown.
                mainWindow.SetMain(_serviceProvider.GetRequiredService<IMain>());
                desktop.MainWindow = mainWindow;
            }
            base.OnFrameworkInitializationCompleted();
        }

        private void SetupDi()
        {
            // A missing appsettings.json makes Build throw. Values in the Development file win
            // because it is added last.
            var builder = new ConfigurationBuilder()
                .AddJsonFile("appsettings.json", optional: false)
                .AddJsonFile("appsettings.Development.json", optional: true);

            Configuration = builder.Build();

            var projectInfo = ProjectInformations.Instance;

            // Setup Dependency Injection container
            var services = new ServiceCollection()
                .AddLogging(loggingBuilder =>
                {
                    // clear default logging providers
                    loggingBuilder.ClearProviders();

                    // Log categories starting with "Microsoft" below Warning are dropped.
                    loggingBuilder.AddFilter("Microsoft", LogLevel.Warning);
                    loggingBuilder.AddNLog(projectInfo.GetNLogConfigPath());
                })
                .AddSingleton<IProjectInformations>(projectInfo) // information du projet
                .AddSingleton<ITelemetryParser, TelemetryParser>()
                .AddSingleton<IOrderManagement, OrderManagement>()
                .AddSingleton<IReviewManager, ReviewManager>()
                .AddSingleton<IImagesChangeAction,ImagesChangeAction>()
                .AddSingleton<IPatchInstallationAction,PatchInstallationAction>()
                .AddSingleton<IShutdown, Shutdown>()
                .AddSingleton<IReboot, Reboot>()
                .AddSingleton<ICounterDeviceConfigurationParser, CounterDeviceConfigurationParser>()
                .AddSingleton<IServiceTelemetryController, ServiceTelemetryController>() 
                .AddSingleton<IMain, Main>()
                .AddSingleton<MainWindow>()
                .AddSingleton<ITelemetryClient,TelemetryClient>();

            // A missing Port yields 0 and a missing Host yields null; both are passed to Connect
            // unchanged.
            var telemetryConfiguration = Configuration.GetSection("Grpc").GetSection("Telemetry");
            var telemetryHost = telemetryConfiguration.GetValue<string>(HOST_SETTING_KEY);
            var telemetryPort = telemetryConfiguration.GetValue<int>(PORT_SETTING_KEY);
            // This later registration is the one resolved for ITelemetryClient. The factory runs
            // on first resolution, so Connect happens when Main is built.
            services.AddSingleton<ITelemetryClient>(_ =>
            {
                var telemetryClient = new TelemetryClient();
                telemetryClient.Connect(telemetryHost, telemetryPort);
                return telemetryClient;
            });


            _serviceProvider = services.BuildServiceProvider();
        }
    }
}
