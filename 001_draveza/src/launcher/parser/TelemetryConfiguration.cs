using System;

namespace draveza.launcher.parser
{
    /// <summary>
    /// Read from the telemetry service configuration by property name. System.Text.Json matches
    /// names case-sensitively by default, so the keys must match exactly, including the lower-case
    /// "salt" and "key".
    /// </summary>
    public class TelemetryConfiguration
    {
        public FolderConfig Folder { get; set; }
        public BackOfficeConfig BackOffice { get; set; }
        public ReviewConfig Review { get; set; }
        public NetworkConfig Network { get; set; }
        public ActionConfig Action { get; set; }
        public FtpConfig Ftp { get; set; }

    }

    public class FtpConfig
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ServerAdress { get; set; }
        public int DownloadRetryInterval { get; set; }
    }

    public class ActionConfig
    {
        public int NbRetries { get; set; }

        /// <summary>
        /// Kept as a double.
        /// </summary>
        public double IntervalSchedulerMs { get; set; }

        public string LastTimeFinancialDataSent { get; set; }
    }

    public class BackOfficeConfig
    {
        public string ReviewUri { get; set; }
        public string CatalogUri { get; set; }
        public string FinancialUri { get; set; }
        public string StatusUri { get; set; }

        public string salt { get; set; }
        public string key { get; set; }

        public bool DisableBackOffice { get; set; }
    }

    public class FolderConfig
    {
        /// <summary>
        /// TelemetryParser resolves ActionsFolderPath and two of the review paths; every other path
        /// here is used as written.
        /// </summary>
        public string ActionsFolderPath { get; set; }
        public string DateFormatPath { get; set; }
        public ReviewPaths Review { get; set; }
        public ReportsPaths Reports { get; set; }

        public string StandAloneActionsDoneFilePath { get; set; }

        public string SavedDownloadRequestFile { get; set; }
    }

    public class ReviewPaths
    {
        public string SavedReviewFolderPath { get; set; }
        public string LastReviewDataPath { get; set; }
        public string LastReviewReturnPath { get; set; }
    }

    public class ReportsPaths
    {
        public string LastDataCatalogPath { get; set; }
        public string LastReturnCatalogPath { get; set; }
        public string LastDataStatusPath { get; set; }
        public string LastReturnStatusPath { get; set; }

        public string LastDataFinancialPath { get; set; }
        public string LastReturnFinancialPath { get; set; }
    }

    public class ReviewConfig
    {
        public int SendTimeInterval { get; set; }
    }

    public class NetworkConfig
    {
        public string IpPing { get; set; }
        public string NetworkIp { get; set; }
    }
}
