using draveza.launcher.ActionManagement;
using draveza.toolkit;
using draveza.toolkit.patch;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using System.Threading.Tasks;

namespace draveza.launcher.actions
{
    /// <summary>
    /// Installs a patch archive from the action's data folder once its planned date is reached. It
    /// then runs the archive's entry script, moves the archive to the patch folder and writes a
    /// review. Postponed is returned both for a future date and for a failed script.
    /// </summary>
    public class PatchInstallationAction : IPatchInstallationAction, IActionExecutor
    {
        private readonly ILogger<PatchInstallationAction> _logger;
        private readonly IProjectInformations _projectInformation;
        private readonly parser.ITelemetryParser _telemetryConfigurationParser;
        private readonly IReviewManager _reviewManager;

        public PatchInstallationAction(ILogger<PatchInstallationAction> logger, IProjectInformations projectInformation,
            parser.ITelemetryParser telemetryConfigurationParser, IReviewManager reviewManager)
        {
            this._logger = logger;
            this._projectInformation = projectInformation;
            this._telemetryConfigurationParser = telemetryConfigurationParser;
            this._reviewManager = reviewManager;
        }

        public async Task<ProcessResult> Execute(string orderFolderPath, ActionData data)
        {
            ProcessResult result = ProcessResult.Success;
            try
            {
                if (data == null || string.IsNullOrEmpty(data.JsonParameters))
                {
                    this._logger.LogCritical("Invlaid ActionData for patch installation : folder : {Folder}", orderFolderPath);

                    return ProcessResult.Failed;
                }

                // The retry count drops on every attempt, including one postponed for its date,
                // and is saved before any further step.
                data.NbRetriesLeft--;
                ActionParser.Save(Path.Combine(orderFolderPath, FileNaming.ACTION_FILE_NAME), data);


                // Malformed JSON throws and ends as Failed without a review. Only the literal null
                // gives null here.
                PatchInstallationJsonParameters parameters = JsonSerializer.Deserialize<PatchInstallationJsonParameters>(data.JsonParameters);
                if (parameters == null)
                {
                    this._logger.LogCritical("Error : Can't parse the action json parameters for the action : {ActionFolder}", orderFolderPath);
                    await CreateReview(data.ActionId, ReviewResult.KO, "Error : Action parameters not recognized. JsonParameters = " + data.JsonParameters);
                    return ProcessResult.Failed;
                }

                var format = "yyyy-MM-dd";
                // Only yyyy-MM-dd in the invariant culture is accepted. Any other form throws and
                // ends as Failed without a review.
                if (!DateTime.TryParseExact(parameters.InstallationDate,
                    format,
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out DateTime plannedInstallationDate))
                {
                    throw new Exception($"Invalid date (should be in format {format}) : " + parameters.InstallationDate);
                }

                if (!DateTime.TryParse(parameters.InstallationDate, out DateTime waitedDate))
                {
                    this._logger.LogWarning("Can't parse date of installationDate : {InstallationDate}", parameters.InstallationDate);
                    return ProcessResult.Failed;
                }

                // The check works at day level: today or a past date installs now, and a later
                // date postpones.
                if (plannedInstallationDate > DateTime.Today)
                {
                    this._logger.LogDebug("Installation of patch {ActionId}-{Path} not on good date of {InstallationDate}", data.ActionId, parameters.Path, parameters.InstallationDate);

                    return ProcessResult.Postponed;
                }

                // Only the file name of the given path is used. The archive must already be in the
                // data folder of the order folder.
                string fileName = Path.GetFileName(parameters.Path);
                if (string.IsNullOrEmpty(fileName))
                {
                    this._logger.LogCritical("Error : Can't get the name of the patch : {Path}", parameters.Path);
                    await CreateReview(data.ActionId, ReviewResult.KO, "Error : Can't get the name of the patch : " + parameters.Path);
                    return ProcessResult.Failed;
                }

                if (string.IsNullOrEmpty(orderFolderPath))
                {
                    this._logger.LogCritical("Error : invalid action parent directory : {ActionPath}", orderFolderPath);
                    await CreateReview(data.ActionId, ReviewResult.KO, "Error : invalid action parent directory : " + orderFolderPath);
                    return ProcessResult.Failed;
                }
                String dataFolder = Path.Combine(orderFolderPath, "data");
                if (!Directory.Exists(dataFolder))
                {
                    this._logger.LogCritical("Error : the data folder in which should reside the path does not exists : {Path}", dataFolder);
                    await CreateReview(data.ActionId, ReviewResult.KO, "Error : the data folder in which should reside the path does not exists : " + dataFolder);
                    return ProcessResult.Failed;
                }
                string patchPath = Path.Combine(dataFolder, fileName);
                if (!System.IO.File.Exists(patchPath))
                {
                    this._logger.LogCritical("Error : the Patch archive doesn't exist at path : {Path}", patchPath);
                    await CreateReview(data.ActionId, ReviewResult.KO, "Error : the Patch archive doesn't exist at path : " + patchPath);
                    return ProcessResult.Failed;
                }

                String baseFilename = Path.GetFileNameWithoutExtension(fileName);
                String fileExtension = Path.GetExtension(fileName);

                // The extension check is case-sensitive. Entries are extracted into the data
                // folder itself, and extraction throws if a target file already exists.
                if (fileExtension.Equals(".zip"))
                {
                    using (ZipArchive archive = ZipFile.Open(patchPath, ZipArchiveMode.Update))
                    {
                        archive.ExtractToDirectory(dataFolder);
                    }
                }

                //5.3 Search for a sh script which have exact name or in /bin directory
                String scriptName = GetCommandNameFromFolder(baseFilename, dataFolder);
                if (String.IsNullOrEmpty(scriptName))
                {
                    this._logger.LogCritical("Cannot find patch entry point : waited file : {Path}", scriptName);
                    await CreateReview(data.ActionId, ReviewResult.KO, "Cannot find patch entry point : waited file : " + scriptName);
                    return ProcessResult.Failed;
                }

                var bSuccess = await Utils.LaunchScript(scriptName);

                this._logger.LogInformation("Installed patch {ActionId}-{PatchPath}, result = {Result}", data.ActionId, parameters.Path, bSuccess);

                // A failed script gives Postponed instead of Failed, so it can run again while
                // retries remain.
                result = bSuccess ? ProcessResult.Success : ProcessResult.Postponed;
                if (!bSuccess)
                {
                    return result;
                }

                var patchFolderPath = _projectInformation.GetPatchFolder();

                var info = PatchInfo.ParsePatchArchiveName(baseFilename);//should work, else exception and it's normal
                info.PlanedInstallationDate = plannedInstallationDate;
                info.ActualInstallationDate = DateTime.Now;

                // The archive gets the name built by PatchInfo and keeps its extension. If the
                // target exists, Move throws after the script has already run, and no OK review is
                // written.
                var newArchiveName = Path.Combine(patchFolderPath, info.GetFileName() + fileExtension);
                File.Move(patchPath, newArchiveName);

                await CreateReview(data.ActionId, ReviewResult.OK, "Patch " + newArchiveName + " applied successfully");
            }
            catch (Exception e)
            {
                // Exceptions never produce a review.
                this._logger.LogError(e, "Installation of patch {ActionId} in {OrderFolderPath} failed", data?.ActionId, orderFolderPath);

                result = ProcessResult.Failed;
            }

            return result;
        }

        /// <summary>
        /// Never throws; returns false if the review could not be created.
        /// </summary>
        private async Task<bool> CreateReview(string actionId, ReviewResult reviewResult, string comment = "")
        {
            var bSuccess = false;
            try
            {
                var data = new ReviewData(actionId, reviewResult)
                {
                    Comment = comment
                };


                bSuccess = await _reviewManager.CreateReview(data);

                if(!bSuccess)
                {
                    this._logger.LogCritical("Cannot create review for action : {ActionId}", actionId);
                }

            }
            catch(Exception e)
            {
                _logger.LogError(e, "Error in CreateReview");
                bSuccess = false;
            }

            return bSuccess;
        }
        /// <summary>
        /// Looks only at the top level of the folder. At least one file must start with the base
        /// name; the archive itself counts. The order tried is &lt;base&gt;.sh, &lt;base&gt;,
        /// run.sh, start.sh, patch.sh. For "p1.zip" the first candidate is "p1.sh".
        /// </summary>
        private static String GetCommandNameFromFolder(String baseFilename, String unzipFolder)
        {
            if (Directory.GetFiles(unzipFolder, baseFilename + "*").Length == 0)
                return String.Empty;

            String fullname = Path.Combine(unzipFolder, baseFilename + ".sh");

            if (File.Exists(fullname))
            {
                return fullname;
            }

            fullname = Path.Combine(unzipFolder, baseFilename);
            if (File.Exists(fullname))
            {
                return fullname;
            }
            fullname = Path.Combine(unzipFolder, "run.sh");
            if (File.Exists(fullname))
            {
                return fullname;
            }

            fullname = Path.Combine(unzipFolder, "start.sh");
            if (File.Exists(fullname))
            {
                return fullname;
            }
            fullname = Path.Combine(unzipFolder, "patch.sh");
            if (File.Exists(fullname))
            {
                return fullname;
            }

            return String.Empty;
        }
    }

    public class PatchInstallationJsonParameters
    {
        public string Path { get; set; }
        public string MinimumVersion { get; set; }
        public string InstallationDate { get; set; }
    }
}
