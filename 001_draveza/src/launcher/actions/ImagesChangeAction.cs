using draveza.toolkit;
using draveza.toolkit.Utils;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using System.Threading.Tasks;

namespace draveza.launcher.actions
{
    /// <summary>
    /// Installs slideshow images from a zip kit only on the date in the parameters. On any other
    /// day it returns false and changes nothing.
    /// </summary>
    public class ImagesChangeAction : IImagesChangeAction
    {
        private readonly ILogger<ImagesChangeAction> _logger;

        public ImagesChangeAction(ILogger<ImagesChangeAction> logger)
        {
            _logger = logger;
        }

        public async Task<bool> Execute(string orderFolder, ActionData data)
        {
            try
            {
                var parameters = JsonSerializer.Deserialize<ImagesChangeJsonParameters>(data.JsonParameters);
                var today = DateTime.Now;

                // This is an exact string match against today in yyyy-MM-dd form. A past date, or
                // the same date written another way, never matches.
                if(parameters.InstallationDate == today.ToString("yyyy-MM-dd"))
                {
                    this._logger.LogInformation("Install images " + data.ActionId + "-" + parameters.KitPath);

                    var success = await this.InstallImages(parameters.Type, parameters.KitPath);

                    this._logger.LogInformation($"Install images {data.ActionId}-{parameters.KitPath}, result = {success}");
     
                    return success;
                }

                this._logger.LogInformation("Installation of images " + data.ActionId + "-" + parameters.KitPath + " not on good date of " + parameters.InstallationDate);
                return await Task.FromResult(false);               
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as false; null parameters also end here.
                this._logger.LogCritical($"Installation of images {data.ActionId}, Exception = {ex}");
            }

            return false;
        }

        private async Task<bool> InstallImages(string installType, string kitPath)
        {
            return await Task.Run(() =>
            {
                try
                {
                    string kitDirectory = Path.GetDirectoryName(kitPath);
                    // The kit is extracted into an "unzip" folder beside it. Extraction throws if
                    // a target file already exists, and the folder is removed only after a
                    // successful run.
                    string unzipFullPathName = Path.Combine(kitDirectory, "unzip");
                    this._logger.LogInformation("Unzip " + kitPath + " to folder: " + unzipFullPathName);
                    ZipFile.ExtractToDirectory(kitPath, unzipFullPathName);

                    string slideShowFolder = ProjectInformations.Instance.GetSlideShowFolder();
                    this._logger.LogInformation("Install images in : " + slideShowFolder);

                    // "replace", in any letter case, empties the slideshow folder first. Any other
                    // type adds files, overwriting those with the same name.
                    if (installType.ToLower() == "replace")
                    {
                        this._logger.LogInformation("Install images in replace mode");

                        if (Directory.Exists(slideShowFolder))
                        {
                            Directory.Delete(slideShowFolder, true);
                        }
                        Directory.CreateDirectory(slideShowFolder);
                    }
                    else
                    {
                        this._logger.LogInformation("Install images in add mode");

                        if (!Directory.Exists(slideShowFolder))
                        {
                            Directory.CreateDirectory(slideShowFolder);
                        }
                    }

                    this._logger.LogInformation("Copy new slideshow files");

                    // Only top-level files are copied; subfolders from the kit are skipped.
                    foreach (string file in Directory.GetFiles(unzipFullPathName))
                    {
                        string fileName = Path.GetFileName(file);
                        string destFile = Path.Combine(slideShowFolder, fileName);

                        this._logger.LogInformation("Copy " + file + " to " + destFile);
                        File.Copy(file, destFile, true);
                    }

                    this._logger.LogInformation("Deleting unzipped folder: " + unzipFullPathName);
                    Directory.Delete(unzipFullPathName, true);

                    this._logger.LogInformation($"ImagesChange action finished successfuly");

                    return true;
                }
                catch (Exception ex)
                {
                    this._logger.LogCritical($"Cannot Install images - Exception: {ex}");
                }
                return false;
            });
        }
    }

    public class ImagesChangeJsonParameters
    {
        public string Type { get; set; }
        public string Action { get; set; }
        public string KitPath { get; set; }
        public string InstallationDate { get; set; }
    }
}
