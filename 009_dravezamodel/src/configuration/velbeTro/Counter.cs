using draveza.model.Velbetro;
using draveza.model.Payment;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.velbeTro
{
    public class Counter
    {
        /// <summary>
        /// Written as the enum name; when reading, plain numbers are still accepted by default.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public VelbetroBoardType BoardId { get; set; }
        public int RelayId { get; set; }
        public int Period10ms { get; set; }
        public Plugged Exist { get; set; }
    }
}
