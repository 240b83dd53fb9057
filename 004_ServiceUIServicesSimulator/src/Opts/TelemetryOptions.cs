using System.Collections.Generic;
using draveza.model.Telemetry;

namespace ServiceUI.Services.Simulator.Opts
{
    public class TelemetryOptions : ServiceBaseOptions
    {
        /// <summary>
        /// Starts empty so lookups work when configuration lists no vouchers.
        /// </summary>
        public List<SimulatorBoVoucher> BoVouchers { get; set; } = new List<SimulatorBoVoucher>();

        public bool IsLaunchingPossible { get; set; }
        public bool IsPausePossible { get; set; }
        public bool IsResumePossible { get; set; }
        public bool CanValidateOrder { get; set; }
        public bool CanCreateAction { get; set; }
        public bool CanNewsLetterSubscribe { get; set; }
        /// <summary>
        /// Rebound on each config change; the telemetry client compares it by order id.
        /// </summary>
        public RemoteOrder LastOrder { get; set; }
    }
}
