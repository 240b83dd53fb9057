using draveza.model.Payment;
using System.Collections.Generic;
using System.Linq;

namespace ServiceUI.Models.Payment
{
    public class PaymentMeanVM
    {
        public EPaymentType Type { get; init; }

        /// <summary>
        /// Min and Max throw when AcceptedValue is empty or null. Both are recomputed on every
        /// read.
        /// </summary>
        public decimal MinAmount => AcceptedValue.Min();

        public decimal MaxAmount => AcceptedValue.Max();

        public IEnumerable<decimal> AcceptedValue { get; init; }
    }
}
