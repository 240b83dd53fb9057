#nullable disable

using draveza.model.Velbetro;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    /// <summary>
    /// Shared as the Io list element by VelbetroConfiguration and RelayConfigurationData.
    /// </summary>
    public class MachineIo
    {
        public string MachineId { get; set; }
        public MachineType Type { get; set; }
        public BoardAddress Busy { get; set; } = new BoardAddress();
        public List<ProgramPinOutData> ProgramPinOut { get; set; } = new List<ProgramPinOutData>();
    }
}
