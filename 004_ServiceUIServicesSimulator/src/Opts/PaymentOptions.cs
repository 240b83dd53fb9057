using System.Collections.Generic;
using draveza.model.configuration.payment;
using draveza.model.Payment;

namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Settings for the payment simulator, on top of the shared connection settings.
    /// </summary>
    public class PaymentOptions : ServiceBaseOptions
    {

        public IList<DeviceData> PaymentTypes { get; set; }
        public string[] AvailableTypes { get; set; }
        public bool SessionOpenPossible { get; set; }
        public bool SessionEndPossible { get; set; }
        public bool SessionSuspendPossible { get; set; }
        public bool ForceInitialization { get; set; }
        public bool ForceOneInitialization { get; set; }
        public bool RefundPossible { get; set; }
        public int EnterAmoutIn { get; set; }
        public bool PaymentError { get; set; }
        public int PaymentErrorDelay { get; set; }
        public decimal AmountSlice { get; set; }
        public bool SessionResumePossible { get; set; }
        public bool AskTicketMissing { get; set; }
        public int FirstInsertionDelay { get; set; }
        /// <summary>
        /// One entry per payment type, holding its amount limits and refund and close capabilities.
        /// </summary>
        public PaymentConfig[] Configs { get; set; }
        public int ReturnAvailableDelay { get; set; }
        /// <summary>
        /// Nullable, so an absent key stays null rather than the enum's first member.
        /// </summary>
        public EPaymentStatus? Status { get; set; }
    }
}
