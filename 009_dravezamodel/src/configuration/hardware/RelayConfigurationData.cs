#nullable disable

using System.Collections.Generic;

namespace draveza.model.configuration.hardware
{
    public class RelayConfigurationData
    {
        /// <summary>
        /// Both members start non-null, so an omitted section reads as empty.
        /// </summary>
        public SettingsDataRelay Settings { get; set; } = new SettingsDataRelay();

        public List<MachineIo> Io { get; set; } = new List<MachineIo>();
    }
}
