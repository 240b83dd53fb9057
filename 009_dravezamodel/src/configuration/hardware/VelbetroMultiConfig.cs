using draveza.model.Velbetro;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    /// <summary>
    /// All three members start non-null, so an omitted Pumps field yields an empty list.
    /// </summary>
    public class VelbetroMultiConfig : DravezaConfigurationModelBase
    {
        public SettingsData Settings { get; set; } = new SettingsData();
        public List<MachineIoMulti> Io { get; set; } = new List<MachineIoMulti>();
        public List<Pump> Pumps { get; set; } = new List<Pump>();

    }
}
