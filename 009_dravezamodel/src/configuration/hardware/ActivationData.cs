using draveza.model.Velbetro;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    public class ActivationData
    {
        /// <summary>
        /// Both members are initialized, so an omitted JSON field leaves an empty object rather
        /// than null.
        /// </summary>
        public BoardAddress PinOut { get; set; } = new BoardAddress();
        public Dictionary<string, int> Pulses { get; set; } = new Dictionary<string, int>();
    }
}
