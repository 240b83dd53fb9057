using draveza.model;

namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// One simulated machine entry in HardwareOptions.Machines.
    /// </summary>
    public class MachineConfig
    {
        public string Id { get; set; }
        public bool Available { get; set; }
        public MachineType Type { get; set; }
    }
}
