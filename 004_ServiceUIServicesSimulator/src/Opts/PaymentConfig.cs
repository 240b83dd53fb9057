using draveza.model.Payment;

namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Per-type limits; Min and Max are decimal amounts.
    /// </summary>
    public class PaymentConfig
    {
        public EPaymentType Type { get; set; }
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public bool CanRefund { get; set; }
        public bool CanSessionBeClosed { get; set; }
    }
}
