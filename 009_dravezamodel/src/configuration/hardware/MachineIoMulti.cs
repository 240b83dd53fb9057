using draveza.model.Velbetro;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    public class MachineIoMulti
    {
        public string MachineId { get; set; }
        /// <summary>
        /// MachineType carries its own string converter, so JSON holds Washer, Dryer or Other.
        /// </summary>
        public MachineType Type { get; set; }
        public BoardAddress Busy { get; set; } = new BoardAddress();
        public List<ProgramPinOutDataMulti> ProgramPinOut { get; set; } = new List<ProgramPinOutDataMulti>();
    }
}
