#nullable disable

using System.Collections.Generic;

namespace draveza.model.configuration.hardware
{
    public class ElectroluxConfig : DravezaConfigurationModelBase
    {
        /// <summary>
        /// Settings has no initializer and stays null if absent, while both lists default to empty.
        /// </summary>
        public SettingsData Settings { get; set; }
        public List<MachineData> Machines { get; set; } = new List<MachineData>();
        public string LogLevel { get; set; }

        public List<CommandData> Commands { get; set; } = new List<CommandData>();
    }
}
