using System;
using System.IO;
using System.Linq;
using System.Reflection;
using draveza.model;
using draveza.service;
using draveza.service.Extensions;
using draveza.toolkit;
using draveza.toolkit.configuration;
using Grpc.AspNetCore.Server;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using draveza.service.client;
using NLog;
using NLog.Conditions;
using NLog.Extensions.Logging;
using NLog.Filters;
using NLog.Layouts;
using NLog.Targets;
using ServiceUI.Configuration;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Services;
using ServiceUI.Services.Configuration;
using ServiceUI.Services.Configuration.Language;
using ServiceUI.Services.Configuration.Localization;
using ServiceUI.Services.Configuration.SleepMode;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.Extensions;
using ServiceUI.Services.Index;
using ServiceUI.Services.Opts;
using ServiceUI.Services.Optin;
using ServiceUI.Services.Simulator;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;
using IConfiguration = Microsoft.Extensions.Configuration.IConfiguration;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using SystemSettings = draveza.model.configuration.ui.SystemSettings;
using UiConfiguration = ServiceUI.Services.Configuration.UiConfiguration.UiConfiguration;

namespace ServiceUI
{
    /// <summary>
    /// Extension methods that split the kiosk UI host's service registration into steps, each
    /// returning the same collection so calls can chain.
    /// </summary>
    internal static class StartupExtensions
    {
        /// <summary>
        /// Registers the UI-side singletons; every consumer in the process shares one instance of
        /// each.
        /// </summary>
        public static IServiceCollection ConfigureAppsServices(this IServiceCollection services)
        {
            services.AddSingleton<IPaymentConfiguration, PaymentConfiguration>();
            services.AddSingleton<ISimulatorOptionsProvider, SimulatorOptionsProvider>();
            services.AddSingleton<IRotatingQrCodeScreen, RotatingQrCodeScreen>();
            services.AddSingleton<IRotatingIndexScreen, RotatingIndexScreen>();
            services.AddSingleton<IKeyboardLayouts, KeyboardLayoutsParser>();
            services.AddUiServices();
            return services;
        }

        public static IServiceCollection ConfigureBlazor(this IServiceCollection services)
        {
            services.AddRazorPages();

            services.AddServerSideBlazor();

            services.AddOptions();

            return services;
        }

        /// <summary>
        /// Binds each option class to its configuration section. A missing section leaves the class
        /// at its defaults, so a client gets an empty Host and Port 0.
        /// </summary>
        public static IServiceCollection ConfigureApp(this IServiceCollection services,
            IConfiguration configuration)
        {
            services.Configure<ConfigurationFiles>(configuration.GetSection("ConfigurationFiles"));
            services.Configure<SystemSettings>(configuration.GetSection("SystemSettings"));
            services.Configure<I18nOptions>(configuration.GetSection("i18n"));
            services.Configure<SimulatorOpt>(configuration.GetSection("Simulator"));
            services.Configure<Localization>(configuration.GetSection("Localization"));
            // Two pages ask for the model's class (its PhonePrefix), bound from the same section.
            services.Configure<draveza.model.configuration.global.LocalizationModel>(configuration.GetSection("Localization"));
            // These subsections are also bound on their own, so they can be injected without the
            // whole UiConfiguration.
            services.Configure<SleepModeConfiguration>(configuration.GetSection("UiConfiguration:SleepModeConfiguration"));
            services.Configure<CountryOptions>(configuration.GetSection("UiConfiguration:Country"));
            services.Configure<UiConfiguration>(configuration.GetSection("UiConfiguration"));
            services.Configure<StatisticsClientConfiguration>(configuration.GetSection("Grpc:Statistics"));
            services.Configure<TelemetryClientConfiguration>(configuration.GetSection("Grpc:Telemetry"));
            services.Configure<HotFolderClientConfiguration>(configuration.GetSection("Grpc:HotFolder"));
            services.Configure<PaymentClientConfiguration>(configuration.GetSection("Grpc:Payment"));
            services.Configure<HardwareClientConfiguration>(configuration.GetSection("Grpc:Hardware"));
            services.Configure<ReceiptClientConfiguration>(configuration.GetSection("Grpc:Receipt"));
            // A missing or empty DRAVEZA_ROOT falls back to a platform default, so the provider
            // always receives a non-empty root.
            services.AddSingleton<IPathProvider>(_ =>
            {
                var defaultDravezaValue = Environment.OSVersion.Platform == PlatformID.Unix ? "/draveza" : "E:/draveza";
                var target = string.IsNullOrEmpty(configuration.GetSection("DRAVEZA_ROOT").Value)
                    ? defaultDravezaValue
                    : configuration.GetSection("DRAVEZA_ROOT").Value;

                return new PathProvider(target);
            });

            // TryAdd keeps any registration of this interface made earlier.
            services.TryAddSingleton<IProjectInformations>(s => new ProjectInformations(s));

            // Registered under the concrete parser type inferred from the lambda. Any exception,
            // for example an unwritable directory or an unparsable file, is swallowed and the
            // registration yields null instead of a parser.
            services.AddSingleton(s =>
            {
                try
                {
                    var pathProvider = s.GetRequiredService<IPathProvider>();
                    var techCleaningPath = Path.Combine(pathProvider.DravezaStatic, "statistics", "TechnicianCleanCycle");
                    var configurationPath = Path.Combine(techCleaningPath, "TechnicianCleanCycle.json");
                    if (!Directory.Exists(techCleaningPath))
                    {
                        Directory.CreateDirectory(techCleaningPath);
                    }
                    // Seeds a new file with an empty JSON object so Open always has something to
                    // read; an existing file is never overwritten.
                    if (!File.Exists(configurationPath))
                    {
                        File.WriteAllText(configurationPath, "{}");
                    }

                    var result = new TechCleaningCycleParser();
                    result.Open(configurationPath);

                    return result;
                }
                catch
                {
                    return null;
                }
            });

            // Same pattern as above, for the detail record file in the same directory.
            services.AddSingleton(s =>
            {
                try
                {
                    var pathProvider = s.GetRequiredService<IPathProvider>();
                    var techCleaningPath = Path.Combine(pathProvider.DravezaStatic, "statistics", "TechnicianCleanCycle");
                    var configurationPath = Path.Combine(techCleaningPath, "TechnicianCleanCycleDetail.json");
                    if (!Directory.Exists(techCleaningPath))
                    {
                        Directory.CreateDirectory(techCleaningPath);
                    }
                    if (!File.Exists(configurationPath))
                    {
                        File.WriteAllText(configurationPath, "{}");
                    }

                    var result = new TechCleaningCycleDetailParser();
                    result.Open(configurationPath);

                    return result;
                }
                catch
                {
                    return null;
                }
            });

            // Same pattern for the current-cycle file, plus a guarantee that Data is set.
            services.AddSingleton(s =>
            {
                try
                {
                    var pathProvider = s.GetRequiredService<IPathProvider>();
                    var techCleaningPath = Path.Combine(pathProvider.DravezaStatic, "statistics", "TechnicianCleanCycle");
                    var configurationPath = Path.Combine(techCleaningPath, "CurrentTechnicianCleanCycle.json");
                    if (!Directory.Exists(techCleaningPath))
                    {
                        Directory.CreateDirectory(techCleaningPath);
                    }
                    if (!File.Exists(configurationPath))
                    {
                        File.WriteAllText(configurationPath, "{}");
                    }

                    var result = new CurrentTechCleaningCycleParser();
                    result.Open(configurationPath);

                    // An empty "{}" file may leave Data null; this replaces it so consumers of
                    // this parser do not have to check. The other two parsers get no such
                    // guarantee.
                    if (result.Data == null)
                    {
                        result.Data = new CurrentTechCleaningCycleData();
                    }

                    return result;
                }
                catch
                {
                    return null;
                }
            });
            
            return services;
        }

        public static IServiceCollection ConfigureClients(this IServiceCollection services)
        {
            // Resolved once, at registration. Simulator.json must sit next to the executable for
            // any simulator to be used.
            var pathOfExecutable = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var simulatorFilePath = Path.Combine(pathOfExecutable!, "Simulator.json");
            services.AddSingleton<IStatisticsClient>(provider =>
            {
                var configuration = provider.GetRequiredService<IOptions<StatisticsClientConfiguration>>().Value;
                var simulatorConfiguration = provider.GetRequiredService<IOptions<SimulatorOpt>>();

                // The simulator is chosen only when its option flag is true and the file exists
                // when this singleton is first resolved; otherwise the real client is created.
                IStatisticsClient statisticsClient = simulatorConfiguration.Value.StatisticsSimulator && File.Exists(simulatorFilePath)
                    ? ActivatorUtilities.GetServiceOrCreateInstance<StatisticsSimulatorClient>(provider)
                    : ActivatorUtilities.GetServiceOrCreateInstance<StatisticsClient>(provider);

                // Connect runs when the singleton is first resolved, not at startup, using
                // whatever Host and Port were bound.
                statisticsClient.Connect(configuration.Host, configuration.Port);

                return statisticsClient;
            });

            services.AddSingleton<ITelemetryClient>(provider =>
            {
                var configuration = provider.GetRequiredService<IOptions<TelemetryClientConfiguration>>().Value;
                var simulatorConfiguration = provider.GetRequiredService<IOptions<SimulatorOpt>>();

                ITelemetryClient telemetryClient = simulatorConfiguration.Value.TelemetrySimulator && File.Exists(simulatorFilePath)
                    ? ActivatorUtilities.GetServiceOrCreateInstance<TelemetrySimulatorClient>(provider)
                    : ActivatorUtilities.GetServiceOrCreateInstance<TelemetryClient>(provider);

                telemetryClient.Connect(configuration.Host, configuration.Port);

                return telemetryClient;
            });

            services.AddSingleton<IHotfolderClient>(provider =>
            {
                var configuration = provider.GetRequiredService<IOptions<HotFolderClientConfiguration>>().Value;
                var simulatorConfiguration = provider.GetRequiredService<IOptions<SimulatorOpt>>();

                IHotfolderClient hotfolderClient = simulatorConfiguration.Value.HotFolderSimulator && File.Exists(simulatorFilePath)
                    ? ActivatorUtilities.GetServiceOrCreateInstance<HotFolderSimulatorClient>(provider)
                    : ActivatorUtilities.GetServiceOrCreateInstance<HotfolderClient>(provider);

                hotfolderClient.Connect(configuration.Host, configuration.Port);

                return hotfolderClient;
            });

            services.AddSingleton<IPaymentClient>(provider =>
            {
                var configuration = provider.GetRequiredService<IOptions<PaymentClientConfiguration>>().Value;
                var simulatorConfiguration = provider.GetRequiredService<IOptions<SimulatorOpt>>();

                IPaymentClient paymentClient = simulatorConfiguration.Value.PaymentSimulator && File.Exists(simulatorFilePath)
                    ? ActivatorUtilities.GetServiceOrCreateInstance<PaymentSimulatorClient>(provider)
                    : ActivatorUtilities.GetServiceOrCreateInstance<PaymentClient>(provider);

                paymentClient.Connect(configuration.Host, configuration.Port);

                return paymentClient;
            });

            services.AddSingleton<IHardwareClient>(provider =>
            {
                var configuration = provider.GetRequiredService<IOptions<HardwareClientConfiguration>>().Value;
                var simulatorConfiguration = provider.GetRequiredService<IOptions<SimulatorOpt>>();

                IHardwareClient hardwareClient = simulatorConfiguration.Value.HardwareSimulator && File.Exists(simulatorFilePath)
                    ? ActivatorUtilities.GetServiceOrCreateInstance<HardwareSimulatorClient>(provider)
                    : ActivatorUtilities.GetServiceOrCreateInstance<HardwareClient>(provider);

                hardwareClient.Connect(configuration.Host, configuration.Port);

                return hardwareClient;
            });

            services.AddSingleton<draveza.service.client.receipt.IReceiptClient>(provider =>
            {
                var configuration = provider.GetRequiredService<IOptions<ReceiptClientConfiguration>>().Value;
                var simulatorConfiguration = provider.GetRequiredService<IOptions<SimulatorOpt>>();

                draveza.service.client.receipt.IReceiptClient receiptClient = simulatorConfiguration.Value.ReceiptSimulator && File.Exists(simulatorFilePath)
                    ? ActivatorUtilities.GetServiceOrCreateInstance<ReceiptSimulatorClient>(provider)
                    : ActivatorUtilities.GetServiceOrCreateInstance<draveza.service.client.receipt.ReceiptClient>(provider);

                receiptClient.Connect(configuration.Host, configuration.Port);

                return receiptClient;
            });

            // Each forwarding registration returns the existing singleton, so
            // IEnumerable<IDravezaServiceClient> yields these five instances and no second
            // connection. The payment client is not among them. Resolving a single
            // IDravezaServiceClient gives the last one registered, the receipt client.
            services.AddSingleton<IDravezaServiceClient>(provider => provider.GetRequiredService<IHardwareClient>());

            services.AddSingleton<IDravezaServiceClient>(provider => provider.GetRequiredService<IHotfolderClient>());

            services.AddSingleton<IDravezaServiceClient>(provider => provider.GetRequiredService<IStatisticsClient>());

            services.AddSingleton<IDravezaServiceClient>(provider => provider.GetRequiredService<ITelemetryClient>());

            services.AddSingleton<IDravezaServiceClient>(provider => provider.GetRequiredService<draveza.service.client.receipt.IReceiptClient>());

            return services;
        }

        public static IServiceCollection ConfigureGrpc(this IServiceCollection services)
        {
            services.ConfigureLifeCycleManager<IDravezaServiceCore>("service-ui-2");
            // Add gRPC.
            services.AddGrpc(options =>
            {
                // 2 * 1024 * 1024 = 2,097,152 bytes; larger incoming messages are rejected.
                options.MaxReceiveMessageSize = 2 * 1024 * 1024; // 2 MB
            });

            return services;
        }

        public static IServiceCollection ConfigureLogging(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddLogging(loggingBuilder =>
            {
                // Keeping the logger factory filter means the Microsoft category filters below
                // still apply on top of the NLog rules.
                var nLogOptions = new NLogProviderOptions
                {
                    RemoveLoggerFactoryFilter = false
                };

                
                loggingBuilder
                    .ClearProviders()
                    .AddFilter("Grpc", LogLevel.None)
                    .AddFilter("Microsoft", LogLevel.Warning)
                    .AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Warning)
                    .AddNLog(nLogOptions, provider =>
                    {
                        // If the key is missing, GetValue returns default(LogLevel), which is
                        // Trace (0), so file rules would log everything.
                        var logLevelText =
                            configuration.GetValue<LogLevel>("Logging:LogLevel:Default");
                        var custom = draveza.toolkit.configuration.ConfigurationHelper.ConvertMicrosoftLogLevel(logLevelText);
                        
                        // Falls back to the working directory when the assembly location has no
                        // directory part.
                        var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? Directory.GetCurrentDirectory();
                        
                        var factory = LogManager.LoadConfiguration(Path.Combine(path, "NLog.config"));
                        
                        var root = provider.GetRequiredService<IPathProvider>().Root;
                        // For example, a Root of "/draveza" gives "/draveza/static/logs". This
                        // must be set after loading, because the loaded configuration would
                        // replace it.
                        factory.Configuration.Variables["logpath"] = new SimpleLayout($"{root}/static/logs"); 

                        // Messages containing these paths are dropped from every rule so that
                        // repeated polling calls do not flood the logs.
                        var filterForStatusCheck = new ConditionBasedFilter
                        {
                            Condition = "contains('${message}', '/IsAlive')",
                            Action = FilterResult.Ignore
                        };
                        var filterForAvailabilityCheck = new ConditionBasedFilter
                        {
                            Condition = "contains('${message}', '/IsAvailable')",
                            Action = FilterResult.Ignore
                        };


                        // Runs on every rule from NLog.config and overrides its levels. This
                        // throws if a rule has no targets.
                        foreach (var loggingRule in factory.Configuration.LoggingRules)
                        {
                            loggingRule.Filters.Add(filterForAvailabilityCheck);
                            loggingRule.Filters.Add(filterForStatusCheck);
                            // Anything not matched by a filter is logged.
                            loggingRule.FilterDefaultAction = FilterResult.Log;
                            
                            // Only the first target's name is checked, and the comparison is
                            // case-sensitive. A rule with "console" listed second gets the
                            // configured level.
                            if (loggingRule.Targets.First().Name.Equals("console", StringComparison.Ordinal))
                            {
                                // Console output is held to Warn–Fatal whatever the configured
                                // level is.
                                loggingRule.SetLoggingLevels(NLog.LogLevel.Warn, NLog.LogLevel.Fatal);
                            }
                            else
                            {
                                loggingRule.SetLoggingLevels(custom, NLog.LogLevel.Fatal);
                            }
                        }

                        return factory;
                    });
            });

            return services;
        }
    }
}
