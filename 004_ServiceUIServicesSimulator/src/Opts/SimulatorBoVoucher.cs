using draveza.model.Telemetry;

namespace ServiceUI.Services.Simulator.Opts
{
    public class SimulatorBoVoucher : BoVoucher
    {
        /// <summary>
        /// Defaults to true, so a voucher is burnable unless configuration sets false.
        /// </summary>
        public bool CanBurn { get; set; } = true;
    }
}
