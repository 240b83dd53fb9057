using System;
using System.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;

namespace Repair
{
    public static class Program
    {
        /// <summary>
        /// Joined with a root and a file name this gives a doubled slash, e.g.
        /// "/draveza/static/configuration//programs-peak.json".
        /// </summary>
        public const string MidlePath = "/static/configuration/";
        public static IConfigurationRoot Configuration { get; private set; }
        public static IConfigurationRoot ConfigurationOffPeak { get; private set; }
        public static void Main(string[] args)
        {
            var envPath = Environment.GetEnvironmentVariable("CONFIGURATION_DEV_PATH");
            // Falls back to "/draveza" when the variable is unset or empty.
            var path    = string.IsNullOrEmpty(envPath) ? "/draveza" : Environment.GetEnvironmentVariable("CONFIGURATION_DEV_PATH");
            CreateHostBuilder(args, path)
                .Build()
                .RunAsync();
        }

        private static IHostBuilder CreateHostBuilder(string[] args, string path)

            => Host.CreateDefaultBuilder(args)
                   .ConfigureAppConfiguration((hostingContext, configuration) =>
                       {
                           // Removes the default sources, so only the peak file is read as
                           // configuration.
                           configuration.Sources.Clear();

                           // Not optional: a missing peak file fails host startup before
                           // ConsoleService runs.
                           configuration.AddJsonFile(path + MidlePath + "/programs-peak.json", optional: false,
                                               reloadOnChange: false);

                           Configuration = configuration.Build();

                           return;
                       }
                   )
                   .ConfigureServices(services =>
                       {
                           services.AddSingleton(new FilesPath(path));
                           services.AddLogging(loggingBuilder =>
                               {
                                   loggingBuilder.ClearProviders();
                                   // NLog.config is looked up in the current working directory.
                                   loggingBuilder.AddNLog(_ => NLog.LogManager.LoadConfiguration(Directory.GetCurrentDirectory() + "/NLog.config"));
                               }
                           );
                           services.AddHostedService<ConsoleService>();
                       }
                   );
    }
}
