using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using BlazorAnimate;
using ServiceUI.Services;
using ServiceUI.Models.Configuration;
using System.IO;
using draveza.model.configuration.ui;
using Microsoft.Extensions.Options;
using ServiceUI.Services.Configuration.UiConfiguration;

namespace ServiceUI.Components
{
    /// <summary>
    /// Asks whether to send an SMS at the end of the wash and builds the SMS order. When
    /// DisplaySmsNotif is off, the screen skips itself.
    /// </summary>
    public class WashGetNotificationBase : ServiceUIComponentBase
    {
        private bool DisplayMarketingPage;

        [Inject] protected IOptions<SystemSettings> SystemOptions { get; set; }
        [Inject] private ILogger<WashGetNotificationBase> Logger { get; set; }
        [Inject] IOptions<UiConfiguration> _uiConfiguration { get; set; }

        protected bool EnterPhoneNumber { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            try
            {
                Logger.LogInformation("Begin WashGetNotification");
                DisplayMarketingPage = UiConfiguration.Value.DisplayMarketingPage;

                bool navigated = false;
                if (!UiConfiguration.Value.DisplaySmsNotif)
                {
                    var nextStep = await NavigationHelper.GetNextStepUri("Next");
                    // If the last page was the next step, the user came here with Back. Going back
                    // again stops the skipped screen from pushing them forward again.
                    if (NavigationHelper.LastUri.EndsWith(nextStep))
                    {
                        navigated = true;
                        await BackPreviousPage(false);
                    }
                    else
                    {
                        var path = GetMarketingPath();

                        // The marketing page is used only when it is enabled and its file exists
                        // on disk. Otherwise the flow goes to the plain next step.
                        navigated = DisplayMarketingPage && File.Exists(path) ?
                             await NavigateToNextStep("NextMarketingPage") :
                             await NavigateToNextStep("Next");
                    }
                }

                // Stays loading while leaving, which also makes OnPhoneNumberValidated and Back
                // ignore input.
                IsLoading = navigated;
                // A number already in the basket opens the entry view directly.
                EnterPhoneNumber = !string.IsNullOrWhiteSpace(Basket.PhoneNumber);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Global exception OnInitialized WashGetNotificationBase ");
                GoToUnavailable();
            }
        }

        public async Task OnPhoneNumberValidated(string phoneNumber)
        {
            // Blocks a second submit while one is in progress.
            if (IsLoading)
            {
                return;
            }
            try
            {
                IsLoading = true;

                Logger.LogInformation("End WashGetNotification");

                Basket.EndCycleNotif = true;
                // Built from the basket, where the PhoneNumber component stored the digits without
                // the leading zero. The phoneNumber argument is not used.
                Basket.Machine.EndCycleOrder = new SmsOrder()
                {
                    PhoneCode = Basket.SelectedCountry?.PhoneCode,
                    PhoneNumber = Basket.PhoneNumber,
                    SelectedProgram = Basket.Program
                };

                var path = GetMarketingPath();
                await (DisplayMarketingPage && File.Exists(path) ? NavigateToNextStep("NextMarketingPage") : NavigateToNextStep("Next"));
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Cannot validate entered phone number for notification");
                GoToUnavailable();

            }
            finally
            {
                IsLoading = false;
            }
        }

        protected void EnterPhoneNumberNotification()
        {
            Logger.LogInformation("User click on: OK SMS notification");
            EnterPhoneNumber = true;
        }

        protected Task IgnoreNotification()
        {
            Logger.LogInformation("User click on: Ignore SMS notification");

            var path = GetMarketingPath();
            return DisplayMarketingPage && File.Exists(path) ? NavigateToNextStep("NextMarketingPage") : NavigateToNextStep("Next");
        }


        protected async Task Back()
        {
            try
            {
                if (IsLoading)
                {
                    return;
                }
                IsLoading = true; //stop multiple click on Back Button
                Logger.LogInformation("Click on Back button");

                // In the entry view, Back returns to the question and clears everything validation
                // set. Otherwise it leaves the screen.
                if (EnterPhoneNumber)
                {
                    Logger.LogInformation("User cancel phone number for notification");
                    EnterPhoneNumber = false;
                    Basket.PhoneNumber = null;
                    Basket.EndCycleNotif = null;
                    Basket.Machine.EndCycleOrder = null;
                }
                else
                {
                    Logger.LogInformation("End WashGetNotification");
                    await BackPreviousPage(false);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error when trying to go back on WashGetNotification");
                GoToUnavailable();
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
