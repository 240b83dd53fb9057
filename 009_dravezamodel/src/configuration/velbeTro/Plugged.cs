using draveza.model.Velbetro;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.velbeTro
{
    public class Plugged
    {
        /// <summary>
        /// BoardId travels as an enum name in JSON, while Address stays a plain int.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public VelbetroBoardType BoardId { get; set; }
        public int Address { get; set; }
    }
}
