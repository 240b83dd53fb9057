#nullable disable

using System.Collections.Generic;

namespace draveza.model.configuration.hardware
{
    /// <summary>
    /// Uses VelbeTroSettingsData and per-machine MachineIo, and has no pump list, unlike
    /// VelbetroMultiConfig.
    /// </summary>
    public class VelbetroConfiguration : DravezaConfigurationModelBase
    {
        public VelbeTroSettingsData Settings { get; set; } = new VelbeTroSettingsData();
        public List<MachineIo> Io { get; set; } = new List<MachineIo>();
    }
}
