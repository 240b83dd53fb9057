using draveza.model;

namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Settings for simulated machines and hardware info.
    /// </summary>
    public class HardwareOptions : ServiceBaseOptions
    {
        public MachineConfig[] Machines { get; set; }
        public bool CanActivateDryer { get; set; }
        public bool CanActivateWasher { get; set; }

        public HardwareInfo Infos { get; set; }

        public int MachineActivationDelay { get; set; }
    }
}
