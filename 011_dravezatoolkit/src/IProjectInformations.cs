using System.Collections.Generic;
using draveza.toolkit.dravezaLauncher;
using draveza.toolkit.patch;

namespace draveza.toolkit
{
    /// <summary>
    /// General DRAVEZA file and folder paths, implemented by <see cref="ProjectInformations"/>.
    /// </summary>
    public interface IProjectInformations
    {
        string GetAppDependenciesFile();
        string GetAppScriptPath(string scriptName);
        string GetServiceImage(string serviceName, string imageName);
        string GetSlideShowFolder();
        /// <summary>
        /// With no argument, the texts.xlsx localization file is meant.
        /// </summary>
        string GetLocalizationFile(string file = "texts.xlsx");
        string GetServiceConfigurationFile(string serviceName);
        string GetConfigurationFile(string fileName);
        string GetLogFolder();
        string GetRootFolder();
        string GetDataFolder();
        string GetAppFolder();
        string GetStaticFolder();
        string GetStatisticsFolder();
        /// <summary>
        /// Overload naming the file in the service's configuration folder; the one-argument form
        /// takes only the service name.
        /// </summary>
        string GetServiceConfigurationFile(string serviceName, string filename);
        string GetServiceConfigurationFolder(string serviceName);
        string GetServiceAppFolder(string serviceName);
        GlobalInformationData GetGlobalInformations();
        string GetServiceStaticConfigurationFolder(string serviceName);
        string GetPaymentReceiptFolder();
        string GetApplicationReceiptFolder();
        IApplicationLock GetApplicationLock();
        IApplicationReboot GetApplicationReboot();
        string GetMarketingDataFolder();
        string GetOsVersion();
        string GetLocalIpAddress();
        string GetPatchFolder();
        /// <summary>
        /// Patches found in the patch folder, as PatchInfo.
        /// </summary>
        IEnumerable<PatchInfo> GetPatches();
        string GetToolsPath();
        string GetNLogConfigPath();
    }
}
