using System.Diagnostics.CodeAnalysis;
using NLog;
using NLog.Config;

namespace draveza.toolkit.configuration
{
    public class ConfigurationHelper
    {
        /// <summary>
        /// Tokens are matched exactly and case-sensitively, braces included.
        /// </summary>
        private static readonly string DRAVEZA_ROOT = "{DravezaRoot}";
        private static readonly string DRAVEZA_DATA_KEYWORD = "{DravezaData}";
        private static readonly string DRAVEZA_APP_KEYWORD = "{DravezaApp}";
        private static readonly string DRAVEZA_SERVICE_APP_KEYWORD = "{DravezaServiceApp}";
        private static readonly string DRAVEZA_STATIC_KEYWORD = "{DravezaStatic}";
        private static readonly string SERVICE_CONFIG_KEYWORD = "{ServiceConfig}";
        private static readonly string DRAVEZA_TOOL_KEYWORD = "{DravezaTool}";
        private static readonly string DRAVEZA_STATIC_CONFIG_FOLDER_KEYWORD = "{DravezaServiceStaticConfigFolder}";

        /// <summary>
        /// Example: "{DravezaData}/logs" becomes the data folder followed by "/logs". Tokens with
        /// no match are left as they are.
        /// </summary>
        public static string ParsePath(string path, IProjectInformations projectInformations,
            string serviceName = "")
        {
            var result = path.Replace(DRAVEZA_DATA_KEYWORD, projectInformations.GetDataFolder());
            result = result.Replace(DRAVEZA_APP_KEYWORD, projectInformations.GetAppFolder());
            result = result.Replace(DRAVEZA_STATIC_KEYWORD, projectInformations.GetStaticFolder());
            result = result.Replace(DRAVEZA_TOOL_KEYWORD, projectInformations.GetToolsPath());
            // Service tokens are replaced only when a service name is given. Otherwise they remain
            // in the result as literal text.
            if (!string.IsNullOrEmpty(serviceName))
            {
                result = result.Replace(SERVICE_CONFIG_KEYWORD, projectInformations.GetServiceConfigurationFolder(serviceName));
                result = result.Replace(DRAVEZA_SERVICE_APP_KEYWORD, projectInformations.GetServiceAppFolder(serviceName));
                result = result.Replace(DRAVEZA_STATIC_CONFIG_FOLDER_KEYWORD, projectInformations.GetServiceStaticConfigurationFolder(serviceName));
            }

            // Root is replaced last, so a {DravezaRoot} token inside any folder value substituted
            // above is resolved too.
            result = result.Replace(DRAVEZA_ROOT, projectInformations.GetRootFolder());

            return result;
        }

        public static void ConfigureNLogLogger(LogLevel logLevel)
        {
            // Without a loaded configuration nothing changes, not even the global threshold.
            if (LogManager.Configuration?.LoggingRules is null) return;
            foreach (var rule in LogManager.Configuration?.LoggingRules)
            {
                // Enables every level from logLevel up to Fatal on each rule.
                rule.SetLoggingLevels(logLevel, LogLevel.Fatal);
            }

            // Loggers already created keep their old levels until ReconfigExistingLoggers runs.
            LogManager.GlobalThreshold = logLevel;
            // Apply config           
            LogManager.ReconfigExistingLoggers(); 
        }
        public static void ConfigureNLogLogger(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            if (LogManager.Configuration?.LoggingRules is null) return;

            // For example, Information becomes Info and Critical becomes Fatal.
            var nlogLevel = ConvertMicrosoftLogLevel(logLevel);

            foreach (var rule in LogManager.Configuration.LoggingRules)
            {
                rule.SetLoggingLevels(nlogLevel, LogLevel.Fatal);
            }
            LogManager.GlobalThreshold = nlogLevel;
            // Apply config
            LogManager.ReconfigExistingLoggers();

        }

        
        /// <summary>
        /// None and any undefined value map to Off, which disables logging.
        /// </summary>
        public static LogLevel ConvertMicrosoftLogLevel(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            return logLevel switch
            {
                Microsoft.Extensions.Logging.LogLevel.Trace => LogLevel.Trace,
                Microsoft.Extensions.Logging.LogLevel.Debug => LogLevel.Debug,
                Microsoft.Extensions.Logging.LogLevel.Information => LogLevel.Info,
                Microsoft.Extensions.Logging.LogLevel.Warning => LogLevel.Warn,
                Microsoft.Extensions.Logging.LogLevel.Error => LogLevel.Error,
                Microsoft.Extensions.Logging.LogLevel.Critical => LogLevel.Fatal,
                _ => LogLevel.Off,
            };
        }
    }
}
