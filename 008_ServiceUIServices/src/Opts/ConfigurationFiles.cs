namespace ServiceUI.Services.Opts
{
    /// <summary>
    /// Holds only file names. Nothing here checks them or reads the files.
    /// </summary>
    public class ConfigurationFiles
    {
        public string WorkflowFileName { get; set; }
        public string PeakHoursFileName { get; set; }
        public string MachineConfigurationPeakFile { get; set; }
        public string MachineConfigurationOffPeakFile { get; set; }
    }
}
