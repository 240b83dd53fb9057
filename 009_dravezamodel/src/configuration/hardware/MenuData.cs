using draveza.model.Velbetro;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    public class MenuData
    {
        /// <summary>
        /// BoardId is an int here, while BoardAddress and PinOut use strings.
        /// </summary>
        public int BoardId { get; set; }
        public int Address { get; set; }
        public int Pulses { get; set; }
    }
}
