#nullable disable

using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    public class RelayConfig : DravezaConfigurationModelBase
    {
        /// <summary>
        /// Settings and Io sit one level deeper, under Data, unlike the other driver configs.
        /// </summary>
        public RelayConfigurationData Data { get; set; } = new RelayConfigurationData();
    }
}
