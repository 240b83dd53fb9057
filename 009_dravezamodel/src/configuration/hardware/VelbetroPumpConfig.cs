using draveza.model.Velbetro;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace draveza.model.configuration.hardware
{
    public class Pump
    {
        public string? Name { get; set; }
        public PinOut PinOut { get; set; } = new PinOut();
        public List<ElectronicValve> ElectronicValve { get; set; } = new List<ElectronicValve>();
    }

    /// <summary>
    /// MachineId is an int here, while MachineIo and MachineIoMulti use a string.
    /// </summary>
    public class ElectronicValve
    {
        public int MachineId { get; set; }
        public PinOut PinOut { get; set; } = new PinOut();
    }

    /// <summary>
    /// Has the same fields as BoardAddress but is a separate type.
    /// </summary>
    public class PinOut
    {
        public string BoardId { get; set; }
        public int Address { get; set; }
        public int Duration { get; set; }
    }
}
