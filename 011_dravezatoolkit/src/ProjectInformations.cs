using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using draveza.toolkit.dravezaLauncher;
using draveza.toolkit.patch;
using Microsoft.Extensions.DependencyInjection;

namespace draveza.toolkit
{
    /// <summary>
    /// Provides functions to retrieve general DRAVEZA file and folder paths
    /// </summary>
    public class ProjectInformations : IProjectInformations
    {

        #region Singleton
        /// <summary>
        /// Instance is whichever object is constructed first, by any constructor. Later
        /// constructions never replace it.
        /// </summary>
        private static ProjectInformations _instance = null;

        public static ProjectInformations Instance
        {
            get
            {
                // With no earlier construction, builds one from a default PathProvider
                // (DRAVEZA_ROOT or /draveza).
                if (_instance == null)
                {
                    _instance = new ProjectInformations();
                }

                return _instance;
            }
        }

        #endregion
        #region DraveZa Environment property

        private string DravezaRootEnv { get; }

        private string DravezaAppEnv { get; }

        private string DravezaConfigurationEnv { get; }

        private string DravezaDataEnv { get; }

        private string DravezaStaticEnv { get; }

        private string DravezaToolEnv { get; }


        #endregion

        #region Constructor properties

        /// <summary>
        /// Each constructor copies the paths once. Later changes to the provider's settable
        /// properties are not seen by this object.
        /// </summary>
        public ProjectInformations()
        {
            var pathProvider = new PathProvider();

            DravezaRootEnv = pathProvider.Root;
            DravezaAppEnv = pathProvider.DravezaApp;
            DravezaConfigurationEnv = pathProvider.DravezaConfiguration;
            DravezaDataEnv = pathProvider.DravezaData;
            DravezaStaticEnv = pathProvider.DravezaStatic;
            DravezaToolEnv = pathProvider.DravezaTools;

            if (_instance == null)
            {
                _instance = this;
            }
        }

        public ProjectInformations(IPathProvider provider)
        {
            DravezaRootEnv = provider.Root;
            DravezaAppEnv = provider.DravezaApp;
            DravezaConfigurationEnv = provider.DravezaConfiguration;
            DravezaDataEnv = provider.DravezaData;
            DravezaStaticEnv = provider.DravezaStatic;
            DravezaToolEnv = provider.DravezaTools;

            if (_instance == null)
            {
                _instance = this;
            }
        }

        /// <summary>
        /// Requires an IPathProvider registered in the container. GetRequiredService throws
        /// InvalidOperationException otherwise.
        /// </summary>
        public ProjectInformations(IServiceProvider s)
        {
            var pathProvider = s.GetRequiredService<IPathProvider>();

            DravezaRootEnv = pathProvider.Root;
            DravezaAppEnv = pathProvider.DravezaApp;
            DravezaConfigurationEnv = pathProvider.DravezaConfiguration;
            DravezaDataEnv = pathProvider.DravezaData;
            DravezaStaticEnv = pathProvider.DravezaStatic;
            DravezaToolEnv = pathProvider.DravezaTools;

            if (_instance == null)
            {
                _instance = this;
            }
        }

        #endregion

        #region Project Information Utils

        /// <inheritdoc />
        public string GetAppDependenciesFile() => Path.Combine(DravezaAppEnv, "dependencies");

        /// <inheritdoc />
        public string GetAppScriptPath(string scriptName) => Path.Combine(DravezaAppEnv, "scripts",
            scriptName);

        /// <inheritdoc />
        public string GetServiceImage(string serviceName, string imageName)
        {
            // The static copy wins over the default. For service "ui" and "logo.png",
            // <root>/static/configuration/services/ui/images/logo.png is tried before
            // <root>/configuration/services/ui/images/logo.png. Returns an empty string when
            // neither exists.
            string localizedPath = Path.Combine(GetServiceStaticConfigurationFolder(serviceName), "images", imageName);
            if (File.Exists(localizedPath))
            {
                return localizedPath;
            }

            string defaultPath = Path.Combine(GetServiceConfigurationFolder(serviceName), "images", imageName);
            if (File.Exists(defaultPath))
            {
                return defaultPath;
            }

            return string.Empty;
        }

        /// <inheritdoc />
        public string GetSlideShowFolder()
        {
            // Looks only under the static configuration, and neither checks nor creates the
            // folder.
            return Path.Combine(GetServiceStaticConfigurationFolder("ui"), "images", "atl");
        }

        /// <summary>
        /// Same override order as GetServiceImage, and an empty string when neither file exists.
        /// </summary>
        public string GetLocalizationFile(string file = "texts.xlsx")
        {
            string localizedPath = Path.Combine(DravezaStaticEnv, "configuration", "localization", file);
            if (File.Exists(localizedPath))
            {
                return localizedPath;
            }

            string defaultPath = Path.Combine(DravezaConfigurationEnv, "localization", file);
            if (File.Exists(defaultPath))
            {
                return defaultPath;
            }

            return string.Empty;
        }

        public string GetServiceConfigurationFile(string serviceName)
        {
            return GetServiceConfigurationFile(serviceName, "configuration.json");
        }

        /// <summary>
        /// Unlike GetLocalizationFile, returns the default path even when that file does not exist.
        /// A later read then throws rather than receiving an empty string.
        /// </summary>
        public string GetConfigurationFile(string fileName)
        {
            string localizedPath = Path.Combine(DravezaStaticEnv, "configuration", fileName);
            if (File.Exists(localizedPath))
            {
                return localizedPath;
            }

            string defaultPath = Path.Combine(DravezaConfigurationEnv, fileName);
            return defaultPath;
        }

        /// <inheritdoc />
        public string GetLogFolder()
        {
            // This getter and the statistics, receipt, marketing and patch getters create their
            // folder on first use. CreateDirectory also creates missing parents such as
            // static/receipts.
            var logFolder = Path.Combine(DravezaStaticEnv, "logs");

            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            return logFolder;
        }

        public string GetRootFolder()
        {
            return DravezaRootEnv;
        }

        public string GetDataFolder()
        {
            return DravezaDataEnv;
        }

        public string GetAppFolder()
        {
            return DravezaAppEnv;
        }

        public string GetStaticFolder()
        {
            return DravezaStaticEnv;
        }

        public string GetStatisticsFolder()
        {
            var statisticsFolder = Path.Combine(DravezaStaticEnv, "statistics");

            if (!Directory.Exists(statisticsFolder))
            {
                Directory.CreateDirectory(statisticsFolder);
            }

            return statisticsFolder;
        }

        /// <summary>
        /// Same rule as GetConfigurationFile: the static copy if present, otherwise the default
        /// path, whether or not it exists.
        /// </summary>
        public string GetServiceConfigurationFile(string serviceName, string filename)
        {
            string localizedPath = Path.Combine(GetServiceStaticConfigurationFolder(serviceName), filename);
            if (File.Exists(localizedPath))
            {
                return localizedPath;
            }

            string defaultPath = Path.Combine(GetServiceConfigurationFolder(serviceName), filename);
            return defaultPath;
        }



        /// <inheritdoc />
        public string GetServiceConfigurationFolder(string serviceName) => Path.Combine(DravezaConfigurationEnv,
            "services",
            serviceName);

        /// <inheritdoc />
        public string GetServiceAppFolder(string serviceName) => Path.Combine(DravezaAppEnv, "services",
            serviceName);

        /// <inheritdoc />
        public GlobalInformationData GetGlobalInformations() => GlobalInformations.Get(Path.Combine(DravezaStaticEnv,
            "configuration",
            "global.json"));

        /// <summary>
        /// Static counterpart of GetServiceConfigurationFolder:
        /// &lt;root&gt;/static/configuration/services/&lt;serviceName&gt;.
        /// </summary>
        public string GetServiceStaticConfigurationFolder(string serviceName) => Path.Combine(DravezaStaticEnv,
            "configuration",
            "services",
            serviceName);

        /// <inheritdoc />
        public string GetPaymentReceiptFolder()
        {
            var receiptFolder = Path.Combine(DravezaStaticEnv, "receipts",
                "payment");

            if (!Directory.Exists(receiptFolder))
            {
                Directory.CreateDirectory(receiptFolder);
            }

            return receiptFolder;
        }

        /// <inheritdoc />
        public string GetApplicationReceiptFolder()
        {
            var receiptFolder = Path.Combine(DravezaStaticEnv, "receipts",
                "application");

            if (!Directory.Exists(receiptFolder))
            {
                Directory.CreateDirectory(receiptFolder);
            }

            return receiptFolder;
        }

        /// <summary>
        /// Returns a new object on each call. Both the lock and the reboot object are keyed on the
        /// root folder.
        /// </summary>
        public IApplicationLock GetApplicationLock()
        {
            return new ApplicationLock(DravezaRootEnv);
        }

        public IApplicationReboot GetApplicationReboot()
        {
            return new ApplicationReboot(DravezaRootEnv);
        }

        /// <inheritdoc />
        public string GetMarketingDataFolder()
        {
            var marketingFolder = Path.Combine(DravezaStaticEnv, "marketing");

            if (!Directory.Exists(marketingFolder))
            {
                Directory.CreateDirectory(marketingFolder);
            }

            return marketingFolder;
        }

        /// <inheritdoc />
        public string GetOsVersion()
        {
            var os = Environment.OSVersion;
            // The service pack is appended, with a leading space, only when it is non-empty.
            var servicePack = !string.IsNullOrEmpty(os.ServicePack) ? " " + os.ServicePack : "";

            return $"{os.Platform} {os.VersionString}{servicePack}";
        }

        /// <inheritdoc />
        public string GetLocalIpAddress()
        {
            // Returns the first IPv4 address in the resolver's list for this host name, or an
            // empty string if there is none. A resolution failure throws.
            var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }

            return "";
        }

        /// <inheritdoc />
        public string GetPatchFolder()
        {
            string patchFolderPath = Path.Combine(DravezaAppEnv, "patches");

            if (!Directory.Exists(patchFolderPath))
            {
                Directory.CreateDirectory(patchFolderPath);
            }

            return patchFolderPath;
        }

        /// <inheritdoc />
        public IEnumerable<PatchInfo> GetPatches()
        {
            List<PatchInfo> patches = new List<PatchInfo>();

            // Directory.GetFiles order is not guaranteed, so the returned patches are unsorted.
            foreach (var file in Directory.GetFiles(GetPatchFolder()))
            {
                // Only the last extension is stripped. A name without one, such as
                // "patch_script_1.8.0_1.9.0_2022-01-10", would lose ".0_2022-01-10", so patch
                // files need an extension.
                if (Path.GetFileNameWithoutExtension(file) is { } fileName && !string.IsNullOrEmpty(fileName) )
                {
                    // ParseFileName throws on a malformed name. That exception is not caught here,
                    // so one bad file aborts the whole listing.
                    if (PatchInfo.ParseFileName(fileName) is var patch && patch != null)
                    {
                        patch.FullPath = file;
                        patches.Add(patch);
                    }

                }
            }

            return patches;
        }

        /// <inheritdoc />
        public string GetToolsPath() => DravezaToolEnv;

        /// <summary>
        /// NLog.config has no static override and is always read from configuration/services.
        /// </summary>
        public string GetNLogConfigPath() => Path.Combine(DravezaConfigurationEnv, "services", "NLog.config");

        #endregion
    }
}
