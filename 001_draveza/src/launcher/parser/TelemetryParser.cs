using draveza.toolkit;
using draveza.toolkit.configuration;
using System.IO;
using System.Text.Json;

namespace draveza.launcher.parser
{
    /// <summary>
    /// Configuration is loaded once, in the constructor. A missing file or invalid JSON throws
    /// there.
    /// </summary>
    public class TelemetryParser : ITelemetryParser
    {
        public TelemetryConfiguration Configuration { get; set; }
        IProjectInformations _projectInformations;

        public TelemetryParser(IProjectInformations projectInformations)
        {
            _projectInformations = projectInformations;

            string configContent = File.ReadAllText(projectInformations.GetServiceConfigurationFile("telemetry"));
            Configuration = JsonSerializer.Deserialize<TelemetryConfiguration>(configContent);

            UpdatePath();
        }

        /// <summary>
        /// Resolves only these three paths through ConfigurationHelper.ParsePath. Folder and
        /// Folder.Review must be present in the file, or this throws.
        /// </summary>
        private void UpdatePath()
        {
            Configuration.Folder.ActionsFolderPath = ConfigurationHelper.ParsePath(Configuration.Folder.ActionsFolderPath, _projectInformations);
            Configuration.Folder.Review.LastReviewDataPath = ConfigurationHelper.ParsePath(Configuration.Folder.Review.LastReviewDataPath, _projectInformations);
            Configuration.Folder.Review.SavedReviewFolderPath = ConfigurationHelper.ParsePath(Configuration.Folder.Review.SavedReviewFolderPath, _projectInformations);
        }
    }
}
