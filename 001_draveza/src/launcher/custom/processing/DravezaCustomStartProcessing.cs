using System.Threading.Tasks;
using draveza.toolkit;
using draveza.toolkit.configuration;
using draveza.toolkit.Utils;
using Microsoft.Extensions.Configuration;
using NLog;

namespace draveza.launcher.custom.processing
{
    /// <summary>
    /// Site-specific steps run after the order update and before the services start. Each entry of
    /// the "CustomStartProcessing" array in appsettings.json is a script path, which may hold
    /// tokens such as {DravezaApp}; the scripts run one after another. No entry, no step.
    /// </summary>
    public static class DravezaCustomStartProcessing
    {
        private const string SectionName = "CustomStartProcessing";
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public static async Task Run(IConfiguration configuration)
        {
            foreach (var step in configuration.GetSection(SectionName).GetChildren())
            {
                if (string.IsNullOrEmpty(step.Value))
                {
                    continue;
                }

                var scriptPath = ConfigurationHelper.ParsePath(step.Value, ProjectInformations.Instance);
                _logger.Info("Custom start step {ScriptPath}...", scriptPath);
                var success = await FileUtils.LaunchScript(scriptPath);
                _logger.Info("Custom start step {ScriptPath} - Result = {Result}", scriptPath, success);
            }
        }
    }
}
