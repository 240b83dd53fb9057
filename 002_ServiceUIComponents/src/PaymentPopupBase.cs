using draveza.service.client;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    public class PaymentPopupBase : ServiceUIComponentBase, IDisposable
    {
        private bool disposedValue;

        [Parameter]
        public decimal BasketAmount { get; set; } = 0.0M;

        [Parameter] public EventCallback OnBeginningPayment { get; set; }

        [Inject] private IPaymentClient PaymentClient { get; set; }
        [Inject] private ILogger<PaymentPopupBase> Logger { get; set; }

        protected bool PaymentRefused { get; set; }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            // Subscribed only on the first render; removing first keeps at most one handler
            // attached, so a refusal is never handled twice.
            if (firstRender)
            {
                PaymentClient.OnPaymentRefusedEvent -= PaymentClient_OnPaymentRefusedEvent;
                PaymentClient.OnPaymentRefusedEvent += PaymentClient_OnPaymentRefusedEvent;
            }
        }

        /// <summary>
        /// Runs its cleanup once; later calls do nothing. Detaching stops the client from calling
        /// into a disposed component.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ScopedGUIService.IsPaying = false;
                    PaymentClient.OnPaymentRefusedEvent -= PaymentClient_OnPaymentRefusedEvent;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Hides the refused prompt before acting on the chosen option.
        /// </summary>
        protected async void OnPaymentRefusedResult(PaymentRefusedResult result)
        {
            PaymentRefused = false;
            switch (result)
            {
                case PaymentRefusedResult.Back:
                    await BackToPromoCode();
                    break;
                case PaymentRefusedResult.ChangePayment:
                    await ChangePaymentMean();
                    break;
                case PaymentRefusedResult.Retry:
                    await RetryPayment();
                    break;
                default:
                    break;
            }

            await InvokeAsync(StateHasChanged);
        }

        private async Task RetryPayment()
        {
            try
            {
                // Only a closed payment can be restarted; any other status is logged and ignored.
                if (Context.PaymentStatus == draveza.model.Payment.EPaymentStatus.Closed)
                {
                    await OnBeginningPayment.InvokeAsync();
                }
                else
                {
                    Logger.LogWarning("Retry clicked with wrong params : payment status : {Status} (should be Closed)", Context.PaymentStatus);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unable to retry payment");
                // Any failure while restarting sends the kiosk to the unavailable screen.
                GoToUnavailable($"{nameof(RetryPayment)}");
            }
        }

        /// <summary>
        /// Change payment and go back both return to the previous page; only the log message
        /// differs.
        /// </summary>
        private async Task ChangePaymentMean()
        {
            Logger.LogInformation("User chose to change payment mean");

            await BackPreviousPage();
        }

        private async Task BackToPromoCode()
        {
            Logger.LogInformation("User chose to go back (no other payment mean configured)");

            await BackPreviousPage();
        }

        /// <summary>
        /// Called by the service when a payment failed
        /// </summary>
        /// <param name="paymentType"></param>
        /// <param name="deviceId"></param>
        private async void PaymentClient_OnPaymentRefusedEvent(draveza.model.Payment.EPaymentType paymentType, string deviceId)
        {
            PaymentRefused = true;
            // InvokeAsync because the service may raise this event outside the component's render
            // context.
            await InvokeAsync(StateHasChanged);
        }
    }
}
