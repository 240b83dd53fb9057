using draveza.model.Payment;
using System.Collections.Generic;

namespace ServiceUI.Models.Order
{
    /// <summary>
    /// Nothing here checks that DisplayedType is one of Types.
    /// </summary>
    public class PaymentTypesGroup
    {

        public List<EPaymentType> Types { get; set; }

        public EPaymentType DisplayedType { get; set; }
    }
}
