using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace draveza.model.configuration.hardware
{
    public class MachineHardware: DravezaConfigurationModelBase
    {

        public string PluginPattern { get; set; }
        public string LogLevel { get; set; }
        public IDictionary<string, MachineInfo> Machines { get; set; } = new Dictionary<string, MachineInfo>();
    }

    public class MachineInfo
    {
        /// <summary>
        /// This is the Newtonsoft converter; DriverType also has a System.Text.Json one, so both
        /// serializers use names.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DriverType DriverType { get; set; }
    }
}
