using draveza.model;
using ServiceUI.Components;
using ServiceUI.Services.Optin;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// Opt-in step. Shows the view picked by the rotating QR code service, skips the step when that
    /// view is None, and otherwise moves on by itself after twice StepTimeout.
    /// </summary>
    public class OptInBase : ServiceUIComponentBase, IDisposable
    {
        [Inject] private ILogger<OptInBase> Logger { get; set; }
        [Inject] private IOptions<draveza.model.configuration.ui.SystemSettings> SystemSettings { get; set; }
        [Inject] private IRotatingQrCodeScreen RotatingQrCodeScreenServicve { get; set; }

        protected string existingPhoneNumber;
        protected string existingEmail;

        protected OptInViews SelectedEndView { get; set; }


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            IsLoading = true;
        }

        /// <summary>
        /// Setup runs only on the first render, so the timeout task is started once per component
        /// instance.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender)
            {
                try
                {
                    Logger.LogInformation("Begin Optin");
                    SelectedEndView = RotatingQrCodeScreenServicve.GetCurrentView();
                    if (SelectedEndView == OptInViews.None)
                    {
                        // There is no optin so we moving to next step
                        await NavigateToNextStep("Next");
                    }
                    ScopedGUIService.HideBackButton = true;
                    existingPhoneNumber = Basket.PhoneNumber;
                    existingEmail = Basket.ReceiptEmail;
                    // StepTimeout is in seconds, so it is doubled and turned into milliseconds: 30
                    // gives 60000 ms. ContinueWith also runs when Dispose cancels the delay, hence
                    // the IsCanceled check inside.
                    _ = Task.Delay(SystemSettings.Value.StepTimeout * 2 * 1000, cts.Token).ContinueWith(async t =>
                    {
                        // Timeout after twice StepTimeout : if user accepted, we don't do anything
                        if (!t.IsCanceled && Context.CurrentTransaction?.Optin == null)
                        {
                            Logger.LogInformation("User timed out on optin screen. Setting accepted to false and going to next step");
                            // With no current transaction nothing is recorded, but the step still
                            // advances.
                            if (Context.CurrentTransaction != null)
                            {
                                // An explicit refusal makes Optin non-null, so a timeout is stored
                                // the same way as a declined offer.
                                Context.CurrentTransaction.Optin = new OptinType { Accepted = false };
                            }

                            await NavigateToNextStep("Next");
                        }
                    });
                    IsLoading = false;
                    // State changed after rendering, and changes made in OnAfterRenderAsync do not
                    // re-render on their own.
                    await base.InvokeAsync(StateHasChanged);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Unable to initialize optin component");
                    GoToUnavailable();
                }
            }
        }

        /// <summary>
        /// Cancelling stops the pending timeout from navigating after the user has left this
        /// screen.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (cts != null)
                {
                    cts.Cancel();
                }
                NavigationHelper.OnBack = null;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "Error in Optin Dispose");
            }
        }

        private readonly CancellationTokenSource cts = new();
    }
}
