using draveza.model.Velbetro;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    public class BoardAddress
    {
        /// <summary>
        /// BoardId is a plain string here, not the VelbetroBoardType enum that velbeTro uses.
        /// </summary>
        public string BoardId { get; set; }
        public int Address { get; set; }
        public int Duration { get; set; }
    }
}
