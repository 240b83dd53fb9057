using System.Collections.Generic;

namespace draveza.model.configuration.hardware
{
    public class Rs485Config : DravezaConfigurationModelBase
    {
        public string LogLevel { get; set; }
        public RelaySettingsData Settings { get; set; } = new RelaySettingsData();
        public List<MachineData> Machines { get; set; } = new List<MachineData>();

        /// <summary>
        /// Washers and dryers keep separate command lists, and both start empty.
        /// </summary>
        public List<CommandData> WasherCommands { get; set; } = new List<CommandData>();
        public List<CommandData> DryerCommands { get; set; } = new List<CommandData>();
    }

    public class RelaySettingsData
    {
        public string PortName { get; set; }
        /// <summary>
        /// PortNumber is a string, stored alongside PortName.
        /// </summary>
        public string PortNumber { get; set; }
        public int BaudRate { get; set; }
        public bool UseFakeHardware { get; set; }
        /// <summary>
        /// Both timeouts and NbRetry are zero when omitted from the JSON.
        /// </summary>
        public int ResponseTimeoutMs { get; set; }
        public int DetectionTimeoutMs { get; set; }
        public bool UseHardwareDetection { get; set; }
        public int NbRetry { get; set; }
    }
}
