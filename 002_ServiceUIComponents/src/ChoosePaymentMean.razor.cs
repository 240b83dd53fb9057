/*
 * Drives a Blazor payment-choice step: the first render resets any earlier choice and promotion,
 * then BeginChoosePayment loads the active configured devices, groups them by type (Coin folded
 * into Bill), and filters the reported available types by device state and amount limits. When
 * nothing is due or only one group exists, a mean is chosen automatically; otherwise the user
 * picks one. ValidatePaymentMean runs under a semaphore: it may raise a warning mode instead of
 * proceeding, checks the payment service status, records the types in the basket and context, and
 * navigates on. Most paths set ScopedGuiService.HideBackButton, so the back button stays hidden
 * while work or navigation is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using draveza.model.Payment;
using draveza.model.configuration.payment;
using draveza.service.client;
using draveza.service.client.receipt;
using ServiceUI.Models;
using ServiceUI.Models.Order;
using ServiceUI.Services.GUI;

namespace ServiceUI.Components
{
    public class ChoosePaymentMeanBase : ServiceUIComponentBase
    {
        /// <summary>
        /// Warning 1 is the ticket-missing question (AskContinue); 2 is the money-loss warning
        /// (DisplayWarningLost). Null or any other value shows neither.
        /// </summary>
        [Parameter]
        public int? WarningMode { get; set; }

        [Inject] private ILogger<ChoosePaymentMeanBase> Logger { get; set; }
        [Inject] private IPaymentClient PaymentClient { get; set; }
        [Inject] private IScopedGuiService ScopedGuiService { get; set; }
        [Inject] private IReceiptClient ReceiptClient { get; set; }

        public PaymentTypesGroup SelectedPaymentMean { get; set; }

        /// <summary>
        /// Set in BeginChoosePayment to active devices only. UpdatePaymentAvailability reads it to
        /// decide whether every device of a type is disabled, so it must be filled before that
        /// call.
        /// </summary>
        protected List<DeviceData> paymentDevices;
        /// <summary>
        /// One group per distinct active device type. When Bill and Coin are both present, Bill's
        /// group also carries Coin. FinishLoading and AnswersNoAsync (through Context) use the
        /// group count to decide whether there is a choice to show.
        /// </summary>
        protected List<PaymentTypesGroup> paymentTypes;

        /// <summary>
        /// Null until UpdatePaymentAvailability runs. ValidatePaymentMean intersects every
        /// requested group with it.
        /// </summary>
        protected List<EPaymentType> availableTypes;

        /// <summary>
        /// Basket amount minus promotion, floored at zero. OnAfterRenderAsync clears PromotionValue
        /// first, so on that path it equals Basket.Amount (or 0 if negative).
        /// </summary>
        protected decimal basketAmount;

        protected bool AskContinue => WarningMode == 1;
        protected bool DisplayWarningLost => WarningMode == 2;
        protected ElementReference ChoosePaymentMeanContent { get; set; }

        /// <summary>
        /// Serializes ValidatePaymentMean. Automatic selection, the Control key, the click handler
        /// and user clicks can then not add types to the basket concurrently.
        /// </summary>
        readonly SemaphoreSlim _lock = new SemaphoreSlim(1);

        /// <summary>
        /// Remembers the Free marker after BeginChoosePayment clears it from the basket, so
        /// IsNothingDue still sees the free cycle later.
        /// </summary>
        private bool _freeCycle;

        protected override void OnInitialized()
        {
            ScopedGuiService.HideBackButton = true;
        }

        /// <summary>
        /// KeepNextBackButtonHidden makes the next page start without a back button, matching this
        /// step.
        /// </summary>
        protected override async Task<bool> NavigateToNextStep(string stepCode = "Next")
        {
            NavigationHelper.KeepNextBackButtonHidden = true;
            ScopedGuiService.HideBackButton = true;

            return await base.NavigateToNextStep(stepCode);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                // All reset and loading work happens once. Later renders only run the finally
                // block.
                if (firstRender)
                {
                    // Removes only the types this component previously added (tracked in
                    // SelectedPaymentTypes). Coming back here resets the choice while keeping
                    // types the basket held beforehand.
                    Basket.PaymentTypes.RemoveAll(t => Context.SelectedPaymentTypes.Contains(t));
                    Context.SelectedPaymentTypes.Clear();

                    // The promotion is cleared on both the basket and the transaction so
                    // basketAmount below is the full amount.
                    Basket.PromotionValue = null;
                    Basket.PromoCode = null;

                    if (Context?.CurrentTransaction != null)
                    {
                        Context.CurrentTransaction.PromotionAmount = null;
                        Context.CurrentTransaction.PromotionCode = null;
                    }
                    else
                    {
                        Logger.LogError("Context.CurrentTransaction is null");
                        GoToUnavailable();
                    }

                    await BeginChoosePayment();
                    // The element reference's Context is set only once Blazor has bound the
                    // element, so focus is attempted only then.
                    if (ChoosePaymentMeanContent.Context != null)
                    {
                        await ChoosePaymentMeanContent.FocusAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in OnAfterRenderAsync");
            }
            finally
            {
                await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// stillLoading is set to true only when the method moves on by itself (nothing due), so
        /// FinishLoading keeps the loading state during that navigation.
        /// </summary>
        protected async Task BeginChoosePayment()
        {
            var stillLoading = false;
            try
            {
                ScopedGuiService.HideBackButton = true;
                await InvokeAsync(StateHasChanged);
                Logger.LogInformation("Being choose payment");

                basketAmount = Math.Max(0, Basket.Amount - Basket.PromotionValue.GetValueOrDefault());

                var payDevices = await PaymentClient.GetConfiguredPaymentDevices();
                // Inactive devices are dropped entirely: they form no group and are ignored by the
                // disabled check in UpdatePaymentAvailability.
                paymentDevices = payDevices.Where(p => p.Active).ToList();
                Logger.LogInformation("Configured payment devices = {Configured}",
                    string.Join(",", paymentDevices.Select(t => $"{t.Type}({t.DeviceId}) disabled : {t.Disabled}")));

                paymentTypes = new List<PaymentTypesGroup>();
                foreach (var type in paymentDevices.Select(d => d.Type).Distinct().ToList())
                {
                    paymentTypes.Add(
                        new PaymentTypesGroup
                        {
                            Types = new List<EPaymentType> { type },
                            DisplayedType = type
                        }
                    );
                }

                // Example: active devices Bill, Coin, CreditCard give groups [Bill, Coin] and
                // [CreditCard]. Selecting the Bill group then validates both cash types.
                var currency = paymentTypes.FirstOrDefault(p => p.DisplayedType == EPaymentType.Bill);
                var coin = paymentTypes.FirstOrDefault(p => p.DisplayedType == EPaymentType.Coin);
                if (currency != null && coin != null)
                {
                    paymentTypes.Remove(coin);
                    currency.Types.Add(EPaymentType.Coin);
                }

                // Stored on the shared Context; AnswersNoAsync reads its count to decide between
                // going back and clearing the warning.
                Context.ConfiguredPaymentTypes = paymentTypes;

                await UpdatePaymentAvailability();

                var step = await NavigationHelper.GetNextStepUri();
                var lastUri = NavigationHelper.LastUri;
                // True when the previous URI ends with the next step's URI, meaning the user came
                // back here from the following page.
                var fromPaymentPage = lastUri.EndsWith(step);

                var freeCycle = false;
                // The Free type in the basket marks a free cycle. It is cleared so the validation
                // below adds it back as the only selected type.
                if (Basket.PaymentTypes != null &&
                    Basket.PaymentTypes.Contains(EPaymentType.Free))
                {
                    freeCycle = true;
                    Basket.PaymentTypes.Clear();
                }
                _freeCycle = freeCycle;

                // Example: basketAmount 5 and Context.AvailableAmount 5 give 0, so Free is
                // validated without showing the choice. A free cycle takes this branch whatever
                // the amounts.
                if (Math.Max(0, basketAmount - Context.AvailableAmount) <= 0 || freeCycle)
                {
                    Logger.LogInformation("Free cycle, ignoring payment mean choice");
                    var noPayment = new PaymentTypesGroup
                    {
                        Types = new List<EPaymentType> { EPaymentType.Free },
                        DisplayedType = EPaymentType.Free
                    };
                    await ValidatePaymentMean(noPayment);
                    ScopedGuiService.HideBackButton = true;
                    stillLoading = true;
                    return;
                }

                // NoPaymentAvailable returns true after sending to the unavailable page. It
                // returns false if a type appeared while polling, and the method then continues
                // with the refreshed list.
                if (availableTypes.Count == 0)
                {
                    if (await NoPaymentAvailable(fromPaymentPage))
                    {
                        return;
                    }
                }

                // A single configured group with something available needs no choice. Returning
                // from the next page instead goes back.
                if (paymentTypes.Count == 1 && availableTypes.Count > 0)
                {
                    // If we came from in-app navigation, we want to go back to the MoneyLoss page
                    // where we'll be redirected to home
                    if (fromPaymentPage)
                    {
                        ScopedGuiService.HideBackButton = false;
                        await Back(false);
                        return;
                    }

                    var onlyType = paymentTypes.First();
                    Logger.LogDebug(
                        "Only one payment mean configured and available : {Type}. Selecting it and going to next step",
                        string.Join(',', onlyType.Types));

                    // True once the mean is validated and the next step opened.
                    if (await ValidatePaymentMean(onlyType))
                    {
                        // A false result (for example a warning was raised) falls through to the
                        // finally block and leaves the screen for the user.
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to initialize ChoosePaymentMean component");
                GoToUnavailable();
            }
            finally
            {
                // When stillLoading is false, IsLoading is cleared only if there is a choice or a
                // warning to display.
                FinishLoading(stillLoading);
                Logger.LogDebug("End choose payment init");
                await InvokeAsync(StateHasChanged);
            }

            // Reached when no branch returned early, including after the catch: the user must act,
            // so the back button is shown.
            ScopedGuiService.HideBackButton = false;
        }

        protected Task KeyDown(KeyboardEventArgs e)
        {
            // Control validates a Free payment. ValidatePaymentMean keeps Free only when it is
            // available or IsNothingDue is true.
            if (e.Key.Equals("Control"))
            {
                var noPayment = new PaymentTypesGroup
                {
                    Types = new List<EPaymentType> { EPaymentType.Free },
                    DisplayedType = EPaymentType.Free
                };
                Logger.LogInformation("{Key} key pressed : payment by {Type}", e.Key, noPayment.DisplayedType);
                return ValidatePaymentMean(noPayment);
            }
            else
            {
                Logger.LogDebug("Key : {Key}", e.Key);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles continuing by card past the money-loss warning. With force false and money
        /// present (card not yet chosen), it shows warning 2 again. With force true, it closes the
        /// payment session, giving up that amount. It then adds CreditCard and navigates without
        /// going through ValidatePaymentMean or its lock.
        /// </summary>
        protected async Task ValidateContinueCreditCard(bool force = false)
        {
            try
            {
                if (!Basket.PaymentTypes.Contains(EPaymentType.CreditCard) && Context.AvailableAmount > 0)
                {
                    if (!force)
                    {
                        Logger.LogInformation(
                            "Ask user to continue because money already here and pay by card");
                        await SetWarningModeAsync(2);
                        return;
                    }
                    else
                    {
                        Logger.LogInformation("User accepts to loose {Amount} and pay by card",
                            Context.AvailableAmount);
                        Logger.LogInformation("Trying to close current payment session");

                        try
                        {
                            if (!await PaymentClient.CloseSession())
                            {
                                Logger.LogError("Unable to close current payment session, going to unavailable");
                                GoToUnavailable();
                                return;
                            }

                            // Recorded so later status checks see the session as closed.
                            Context.PaymentStatus = EPaymentStatus.Closed;
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(ex, "Unable to close current payment session, going to unavailable");
                            GoToUnavailable();
                            return;
                        }
                    }
                }

                // CreditCard is added once to the basket and, when missing, to
                // SelectedPaymentTypes, so a later return to this step removes it again.
                if (!Basket.PaymentTypes.Contains(EPaymentType.CreditCard))
                {
                    Basket.PaymentTypes.Add(EPaymentType.CreditCard);
                    if (!Context.SelectedPaymentTypes.Contains(EPaymentType.CreditCard))
                    {
                        Context.SelectedPaymentTypes.Add(EPaymentType.CreditCard);
                    }
                }

                Logger.LogInformation("User click on: OK");
                Logger.LogInformation("End choose payment");
                await NavigateToNextStep();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex,
                    "Global exception when trying to validate pay by credit card");
                GoToUnavailable();
            }
        }

        protected Task HandleRightClick(MouseEventArgs e)
        {
            Logger.LogDebug("Click : button = {Button}", e.Buttons);
            // MouseEventArgs.Buttons is a bitmask of buttons held during the event. 0 means none
            // is reported, and that validates a Free payment.
            if (e.Buttons == 0)
            {
                var noPayment = new PaymentTypesGroup
                {
                    Types = new List<EPaymentType> { EPaymentType.Free },
                    DisplayedType = EPaymentType.Free
                };
                Logger.LogInformation("Right click : payment by {Type}", noPayment.DisplayedType);
                return ValidatePaymentMean(noPayment);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true only when the types are recorded and navigation has started. Every other
        /// outcome returns false, after either raising a warning mode or going to the unavailable
        /// page.
        /// </summary>
        protected async Task<bool> ValidatePaymentMean(PaymentTypesGroup types)
        {
            if (types == null)
            {
                return false;
            }
            // Taken after the null check. The finally block releases it on every path past this
            // point, early returns included.
            await _lock.WaitAsync();

            var stillLoading = false;

            try
            {
                //Check from session → if a payment mean has already been validated for this basket, don't validate another one
                if (Basket.PaymentTypes.Count > 0 && !Navigation.Uri.Contains("choosepaymentmean"))
                {
                    return false;
                }

                // Example: group [Bill, Coin] with only Bill available gives [Bill]. If none
                // remain, nothing happens.
                var filteredTypes = types.Types.Where(t => availableTypes.Contains(t)).ToList();
                Logger.LogInformation("Types selected : {Type}. Available types : {AvailableTypes}",
                    string.Join(",", types.Types), filteredTypes);

                //none type is not handled by the payment service, so we add it to the available list when nothing is due
                var none = EPaymentType.Free;
                if (types.Types.Contains(none) && !filteredTypes.Contains(none) && IsNothingDue())
                {
                    filteredTypes.Add(none);
                }

                if (filteredTypes.Count == 0)
                {
                    return false;
                }

                // Loading starts only once there is something to validate; the early returns above
                // leave the screen as it was.
                IsLoading = true;
                ScopedGuiService.HideBackButton = true;
                await InvokeAsync(StateHasChanged);

                try
                {
                    Logger.LogInformation("User validate payment types {Type}", filteredTypes);
                    
                    if (filteredTypes.Contains(EPaymentType.CreditCard))
                    {
                        // Money already inserted blocks a direct card payment. Warning 2 is shown,
                        // and FinishLoading then clears IsLoading because DisplayWarningLost is
                        // true.
                        if (Context.AvailableAmount > 0)
                        {
                            Logger.LogInformation(
                                "Ask user to continue because {Amount:00} already here and pay by card",
                                Context.AvailableAmount);
                            await SetWarningModeAsync(2);
                            return false;
                        }


                        var askQuestion =
                            await PaymentClient.AskIfTicketMissing(filteredTypes);
                        var canPrint = await ReceiptClient.IsPrintingAvailableAsync();
                        Logger.LogInformation(
                            "ValidatePaymentMean -> askQuestion value: {askQuestion}, CanPrint : {CanPrint}",
                            askQuestion, canPrint);
                        // Warning 1 is shown only when the payment service asks for the ticket
                        // question and printing is unavailable.
                        if (!canPrint && askQuestion)
                        {
                            await SetWarningModeAsync(1);
                            return false;
                        }
                    }

                    Context.PaymentStatus = await PaymentClient.GetStatus();
                    var validPaymentStatus = new List<EPaymentStatus>
                    {
                        EPaymentStatus.None,
                        EPaymentStatus.Initialized,
                        EPaymentStatus.Closed,
                        EPaymentStatus.Opened
                    };
                    // Any status outside these four sends the user to the unavailable page instead
                    // of recording the choice.
                    if (validPaymentStatus.Contains(Context.PaymentStatus))
                    {
                        // Leaves SelectedPaymentTypes holding only types newly added to the
                        // basket. Example: basket [Bill], selected [], filtered [Bill, Coin] give
                        // basket [Bill, Coin] and selected [Coin].
                        foreach (var type in filteredTypes)
                        {
                            Context.SelectedPaymentTypes.Add(type);
                        }

                        var newSelectedPaymentTypes = new List<EPaymentType>();
                        foreach (var type in Context.SelectedPaymentTypes)
                        {
                            if (Basket.PaymentTypes.Contains(type))
                            {
                                newSelectedPaymentTypes.Add(type);
                            }
                            else
                            {
                                Basket.PaymentTypes.Add(type);
                            }
                        }

                        foreach (var type in newSelectedPaymentTypes)
                        {
                            Context.SelectedPaymentTypes.Remove(type);
                        }

                        Logger.LogInformation("End choose payment. Payment by {Type}", Basket.PaymentTypes);
                        // Keeps the loading state during navigation instead of briefly showing the
                        // choice again.
                        stillLoading = true;
                        await NavigateToNextStep();
                        return true;
                    }
                    else
                    {
                        Logger.LogCritical(
                            "Payment status invalid ! current status {Status}, should be {Waited}",
                            Context.PaymentStatus, string.Join(',', validPaymentStatus));
                        GoToUnavailable();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e,
                        "Unable to validate payment mean {Type}", filteredTypes);
                    GoToUnavailable();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to validate payment mean");
                GoToUnavailable();
            }
            finally
            {
                FinishLoading(stillLoading);
                await InvokeAsync(StateHasChanged);
                _lock.Release();
            }

            // Reached only after an invalid status or a caught exception, since the other paths
            // return inside the try.
            ScopedGuiService.HideBackButton = false;
            return false;
        }

        protected Task NoTicket()
        {
            Logger.LogInformation("User click on: (ticket missing) = no");
            return AnswersNoAsync();
        }

        protected Task NoMoneyLoss()
        {
            Logger.LogInformation("User click on: (Money loss) = no");
            return AnswersNoAsync();
        }

        /// <summary>
        /// Coming back from the next page, it polls availability every 1000 ms up to 5000 ms (five
        /// tries) and returns false as soon as a type appears. Otherwise, or immediately when not
        /// from that page, it goes to unavailable and returns true.
        /// </summary>
        private async Task<bool> NoPaymentAvailable(bool fromPaymentPage)
        {
            // We came from current user navigation, which means we're coming back from MoneyLoss component without
            // any available payment. We have to wait a little to let the payment service detecting the money removed by user
            if (fromPaymentPage)
            {
                var maxWaitTime = 5000;
                var waitTime = 1000;
                var currentWaited = 0;
                while (currentWaited < maxWaitTime)
                {
                    await Task.Delay(waitTime);
                    await UpdatePaymentAvailability();
                    if (availableTypes.Count > 0)
                    {
                        return false;
                    }
                    currentWaited += waitTime;
                }
            }

            Logger.LogWarning(
                "Going to Unavailable because payment service doesn't returns any available payment devices"
            );
            GoToUnavailable();
            return true;
        }

        private async Task UpdatePaymentAvailability()
        {
            // A null answer from the service is treated as no available types.
            availableTypes = await PaymentClient.GetAvailablePaymentDevices() ?? new List<EPaymentType>();

            Logger.LogInformation("Available payment devices = {Types}",
                string.Join(",", availableTypes));

            var disabledTypes = new List<EPaymentType>();
            foreach (var type in availableTypes)
            {
                // A type is dropped when every active configured device of that type is disabled.
                // A type the service reports but no active device has is also dropped, because All
                // on an empty sequence is true. So is a type whose limits exclude the amount.
                var (minAmount, maxAmount) = await PaymentClient.GetMinMaxAmount(type);
                // Example: min 1, max 100 and basketAmount 150 drop the type; basketAmount 0 with
                // min 1 drops it too.
                if (paymentDevices.Where(d => d.Type == type).All(d => d.Disabled) || basketAmount < minAmount || basketAmount > maxAmount)
                {
                    disabledTypes.Add(type);
                }
            }

            // The filtered list replaces the service's answer, so every later check uses it.
            availableTypes = availableTypes.Except(disabledTypes).ToList();
        }

        /// <summary>
        /// True for a free cycle, or when Context.AvailableAmount already covers basketAmount.
        /// </summary>
        private bool IsNothingDue()
        {
            return _freeCycle || Math.Max(0, basketAmount - Context.AvailableAmount) <= 0;
        }

        /// <summary>
        /// With stilLoading true, IsLoading is left as is. Otherwise it is cleared only when
        /// several groups or a warning must be shown. A single group with no warning keeps loading,
        /// since that path navigates away.
        /// </summary>
        void FinishLoading(bool stilLoading = false)
        {
            if (!stilLoading)
            {
                if (paymentTypes?.Count > 1 || DisplayWarningLost || AskContinue)
                {
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Hides the back button while a warning is shown, and re-renders so the warning appears.
        /// </summary>
        private async Task SetWarningModeAsync(int mode)
        {
            WarningMode = mode;
            ScopedGuiService.HideBackButton = true;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// With fewer than two configured groups there is nothing else to choose, so the previous
        /// page is opened. Otherwise the warning is cleared and the choice shows again with the
        /// back button.
        /// </summary>
        private async Task AnswersNoAsync()
        {
            if (Context.ConfiguredPaymentTypes.Count < 2)
            {
                IsLoading = true;
                await BackPreviousPage(false);
            }
            else
            {
                WarningMode = null;
                ScopedGuiService.HideBackButton = false;
            }

            await InvokeAsync(StateHasChanged);
        }
    }
}
