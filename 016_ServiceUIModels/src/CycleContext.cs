using draveza.model;
using draveza.model.Payment;
using ServiceUI.Models.Configuration;
using ServiceUI.Models.Order;
using System.Collections.Generic;

namespace ServiceUI.Models
{
    /// <summary>
    /// Holds the machine and payment state for the current cycle.
    /// </summary>
    public class CycleContext
    {
        public IList<MachineUI> Machines { get; set; } = new List<MachineUI>();

        public StatisticsTransaction CurrentTransaction { get; set; } = new StatisticsTransaction();
        public string PreviousTransactionId { get; set; }
        public bool IsBackupPreviousTransactionIdSuccess { get; set; }
        public bool CBReceiptAvailable { get; set; } = true;

        /// <summary>
        /// This list and SelectedPaymentTypes have no setter, so they are cleared and never
        /// replaced.
        /// </summary>
        public List<EPaymentType> TypesUsed { get; } = new List<EPaymentType>();

        public EPaymentStatus PaymentStatus { get; set; }

        public List<EPaymentType> LastPaymentTypeUsed { get; set; } = new List<EPaymentType>();

        public IList<EPaymentType> SelectedPaymentTypes { get; } = new List<EPaymentType>();

        public List<PaymentTypesGroup> ConfiguredPaymentTypes { get; set; } = new();

        public int NbRefresh { get; set; }

        public decimal AlreadyInsertedAmount { get; set; }

        /// <summary>
        /// Example: 2.00 already inserted plus a PayedPrice of 3.50 gives 5.50. A null transaction
        /// counts as zero.
        /// </summary>
        public decimal AvailableAmount => AlreadyInsertedAmount + (CurrentTransaction?.PayedPrice ?? decimal.Zero);

        /// <summary>
        /// Clears only the payment-type lists. Machines, the transaction, the status and the
        /// amounts are kept.
        /// </summary>
        public void Reset()
        {
            TypesUsed.Clear();
            LastPaymentTypeUsed.Clear();
            SelectedPaymentTypes.Clear();
            ConfiguredPaymentTypes.Clear();
        }
    }
}
