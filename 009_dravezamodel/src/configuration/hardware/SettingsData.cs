#nullable disable

using draveza.model.configuration.velbeTro;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    /// <summary>
    /// Has the same fields as VelbeTroSettingsData and is used by VelbetroMultiConfig and
    /// ElectroluxConfig.
    /// </summary>
    public class SettingsData
    {
        public string VelbetroHost { get; set; }
        public int VelbetroPort { get; set; }
        public string PrimaryBoard { get; set; }
    }
}
