using System;
using System.IO;
using System.Linq;
using draveza.service.Extensions;
using draveza.service.superio.Configuration;
using draveza.service.superio.Infrastructure.Extensions;
using draveza.service.superio.Infrastructure.Middlewares;
using draveza.service.superio.Services.Payment;
using draveza.service.superio.Services.Payment.MarsCf330;
using draveza.service.superio.Services.SuperIoBoard;
using draveza.toolkit;
using draveza.toolkit.configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Extensions.Logging;
using NLog.Filters;

namespace draveza.service.superio
{
    /// <summary>
    /// Registration helpers called from Startup.ConfigureServices.
    /// </summary>
    internal static class StartupExtensions
    {
        public static IServiceCollection ConfigureClients(this IServiceCollection services)
        {
            services.ConfigureLifeCycleManager<IIOBoardWrapper>("service-super-io");
            return services;
        }
        public static IServiceCollection ConfigureApp(
            this IServiceCollection services, IConfiguration configuration)
        {
            // TryAdd keeps an earlier IPathProvider registration if one exists.
            services.TryAddSingleton<IPathProvider>(_ =>
            {
                // Used when DRAVEZA_ROOT is unset or empty: "/draveza" on Unix, otherwise
                // "E:/draveza".
                var fallbackRoot = Environment.OSVersion.Platform == PlatformID.Unix ? "/draveza" : "E:/draveza";
                var root = string.IsNullOrEmpty(configuration.GetSection("DRAVEZA_ROOT").Value) ? fallbackRoot : configuration.GetSection("DRAVEZA_ROOT").Value;
                return new PathProvider(root);
            });
            services.TryAddSingleton<IProjectInformations>(s =>
                   new ProjectInformations(s));
            services.AddSuperIoInfrastructure(configuration);
            services.AddSuperIoServices(configuration);
            // Hardware initialization runs when the host starts.
            services.AddHostedService<InitializeHostedService>();
            return services;
        }

        public static IServiceCollection ConfigureGrpc(this IServiceCollection services)
        {
            services.AddGrpc(options =>
            {
                // 2 * 1024 * 1024 = 2,097,152 bytes; larger incoming messages are rejected.
                options.MaxReceiveMessageSize = 2 * 1024 * 1024;
                // Every gRPC service goes through ExceptionInterceptor.
                options.Interceptors.Add<ExceptionInterceptor>();
            });

            return services;
        }

        public static IServiceCollection ConfigureLogging(
                    this IServiceCollection services, IConfiguration configuration)
        {
            services.AddLogging(loggingBuilder =>
            {
                // False keeps the Grpc and Microsoft Warning filters below active alongside the
                // NLog rules.
                var nLogOptions = new NLogProviderOptions
                {
                    RemoveLoggerFactoryFilter = false
                };

                // Removes the default providers, so NLog is the only output.
                loggingBuilder.ClearProviders();
                loggingBuilder.AddFilter("Grpc", Microsoft.Extensions.Logging.LogLevel.Warning);
                loggingBuilder.AddFilter("Microsoft", Microsoft.Extensions.Logging.LogLevel.Warning);
                loggingBuilder.AddNLog(nLogOptions, provider =>
                {
                    //bug anomaly with NLog, filters can be seen only through configuration 
                    //not by code
                    var filterNover = new ConditionBasedFilter()
                    {
                        Condition = "contains('${message}', '/IsAlive')",
                        Action = FilterResult.Ignore,
                    };
                    // The three filters drop messages containing /IsAlive, /IsAvailable or
                    // /GetInputRelayValue, so frequent polling calls stay out of the logs.
                    var filterIOBoard = new ConditionBasedFilter()
                    {
                        Condition = "contains('${message}', '/IsAvailable')",
                        Action = FilterResult.Ignore,
                    };
                    var filterInputRelayValue = new ConditionBasedFilter()
                    {
                        Condition = "contains('${message}', '/GetInputRelayValue')",
                        Action = FilterResult.Ignore,
                    };

                    // A missing key yields default(LogLevel), which is Trace.
                    var confLevel = configuration.GetValue<Microsoft.Extensions.Logging.LogLevel>("Logging:LogLevel:Default");

                    var confLogLevel = ConfigurationHelper.ConvertMicrosoftLogLevel(confLevel);

                    //lets get DLL current dir and work with NLog.config there
                    var currentDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) ?? Directory.GetCurrentDirectory();
                    // NLog.config is read from the assembly's folder, or from the working
                    // directory if that folder is null.
                    var nLogger = LogManager.LoadConfiguration(Path.Combine(currentDir, "NLog.config"));
                    var logFolder = provider.GetRequiredService<IPathProvider>().Root + "/static/logs";
                    // NLog.config targets can use ${var:logpath}, e.g. "/draveza/static/logs".
                    nLogger.Configuration.Variables["logpath"] = logFolder;

                    // Every rule gets all three filters. FilterDefaultAction is Log, so messages
                    // no filter matches are still written.
                    foreach (var rule in nLogger.Configuration.LoggingRules)
                    {
                        //add filter
                        rule.Filters.Add(filterIOBoard);
                        rule.Filters.Add(filterNover);
                        rule.Filters.Add(filterInputRelayValue);
                        //if console - write from warning
                        if (rule.Targets.First().Name.Equals("console"))
                        {
                            // Console output is capped at Warn through Fatal, whatever the
                            // configured level.
                            rule.SetLoggingLevels(NLog.LogLevel.Warn, NLog.LogLevel.Fatal);
                        }
                        //if another targets are used - write from configured level
                        else
                        {
                            rule.SetLoggingLevels(confLogLevel, NLog.LogLevel.Fatal);
                        }
                        rule.FilterDefaultAction = FilterResult.Log;

                    }
                    return nLogger;
                });
            });

            return services;
        }
        public static IServiceCollection AddSuperIoServices(this IServiceCollection services, IConfiguration configuration)
        {
            // Binds the "IoBoardConfiguration" section.
            services.Configure<IoBoardConfiguration>(
            configuration.GetSection("IoBoardConfiguration"));
            services.TryAddSingleton<IIOBoardWrapper, IOBoardWrapper>();
            services.TryAddSingleton<ICoinAcceptorMarsWrapper, CoinAcceptorMarsWrapper>();
            // IPaymentWrapper resolves to the same singleton as ICoinAcceptorMarsWrapper, so both
            // share state. AddSingleton appends even if another IPaymentWrapper exists.
            services.AddSingleton<IPaymentWrapper>(p => p.GetRequiredService<ICoinAcceptorMarsWrapper>());
            // Scoped, so a new factory is made per request.
            services.TryAddScoped<IPaymentWrapperFactory, PaymentWrapperFactory>();
            return services;
        }
    }
}
