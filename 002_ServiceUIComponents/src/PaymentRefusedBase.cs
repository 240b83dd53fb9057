using Microsoft.AspNetCore.Components;

namespace ServiceUI.Components
{
    public class PaymentRefusedBase : ServiceUIComponentBase
    {
        protected bool MultiplePaymentMean
        {
            get
            {
                // Changing payment method needs more than one configured payment type.
                return Context.ConfiguredPaymentTypes.Count > 1;
            }
        }

        [Parameter] public EventCallback<PaymentRefusedResult> OnResult { get; set; }
    }
}
