/*
 * Runs the payment step of a kiosk checkout as a Blazor component base. The first render computes
 * the amounts still due and the accepted coins, bills or token. A zero amount or a free payment
 * type starts payment at once. BeginPayment opens, resumes or replaces a session on the payment
 * client and subscribes to its money-inserted and payment-refused events; the events update the
 * transaction until the due amount reaches zero. Every exit path (next step, back, unavailable
 * page, disposal) goes through FinishPayment, which unsubscribes and then suspends or closes the
 * session. A one-slot semaphore serializes these flows and the promo-code handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using draveza.model.configuration.ui;
using draveza.model.Payment;
using draveza.service.client;
using draveza.toolkit.configuration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Models.Configuration;
using ServiceUI.Services;
using ServiceUI.Services.Clients;

namespace ServiceUI.Components
{
    /// <summary>
    /// Component base holding the payment state; the markup binds to its protected members and
    /// calls BeginPayment, ApplyPromoCode, ValidatePromoCode, IgnorePromoCode and KeyDown.
    /// </summary>
    public class PaymentBase : ServiceUIComponentBase, IDisposable
    {
        [Inject] private ILogger<PaymentBase> Logger { get; set; }
        [Inject] private IPaymentClient PaymentClient { get; set; }
        [Inject] private IHardwareChecker HardwareChecker { get; set; }
        [Inject] private IVoucherProvider VoucherProvider { get; set; }
        [Inject] private IPaymentConfiguration PaymentConfigurationService { get; set; }
        [Inject] private IStatisticsClient StatisticsClient { get; set; }
        [Inject] private IOptions<SystemSettings> SystemOptions { get; set; }

        /// <summary>
        /// Add-ons from the program whose names the customer ticked in the basket, ordered by their
        /// Order value; rebuilt by PreparePaymentInfo and BeginPayment.
        /// </summary>
        protected IList<AddOn> BasketAddons { get; private set; } = new List<AddOn>();
        /// <summary>
        /// Accepted payment means and their values; rebuilt from the money configuration by
        /// ConfigureCashAcceptedList on first render.
        /// </summary>
        protected IList<Models.Payment.PaymentMeanVM> PaymentMeanVMs { get; } = new List<Models.Payment.PaymentMeanVM>();
        /// <summary>
        /// One-slot semaphore that serializes BeginPayment, back navigation and the promo-code
        /// handlers, so two of them cannot change the session or the basket at the same time.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1);
        public bool PayeWithReceipt { get; set; }
        /// <summary>
        /// True as soon as the basket allows bills or coins, even when other types are also
        /// allowed.
        /// </summary>
        protected bool IsCash => Basket.PaymentTypes.Any(t => t == EPaymentType.Bill || t == EPaymentType.Coin);
        /// <summary>
        /// Amount the customer still has to insert. Money events lower it, floored at zero, and
        /// reaching zero completes the payment.
        /// </summary>
        protected decimal basketAmount = 0;
        /// <summary>
        /// Basket amount minus any promotion, floored at zero. It is the amount passed when a
        /// suspended session is resumed.
        /// </summary>
        protected decimal dueAmount = 0;
        protected bool PromoCodeAdded = false;
        protected bool? promoCodeIsInvalid;
        protected bool? promoCodeIsAmountTooHigh;
        protected bool? promoCodeServiceUnvalable;
        protected bool IsPaymentRefused { get; set; }
        /// <summary>
        /// Set on first render to whether more than one payment type is allowed in the basket.
        /// </summary>
        protected bool multiplePaymentTypes = true;
        protected string promoCode;
        private bool disposedValue;

        /// <summary>
        /// Static, so the flag is shared by every instance in the process. After the first
        /// GoToUnavailable call it blocks later calls until BeginPayment resets it.
        /// </summary>
        private static bool hasGoneToUnavailable = false;

        protected ElementReference MainPage { get; set; }

        protected override void OnParametersSet()
        {
            // A promo code counts as added only when both the code and the amount strings on the
            // current transaction are non-empty.
            PromoCodeAdded = !string.IsNullOrEmpty(Context.CurrentTransaction.PromotionCode) && !string.IsNullOrEmpty(Context.CurrentTransaction.PromotionAmount);
            base.OnParametersSet();
        }


        private bool showPromoCodeComponent = false;
        /// <summary>
        /// Setting true also starts InitializePromoCodeComponent without awaiting it, so the setter
        /// returns before the semaphore is taken and the code is copied.
        /// </summary>
        public bool ShowPromoCodeComponent { get => showPromoCodeComponent;
            set {
                showPromoCodeComponent = value;
                if (showPromoCodeComponent)
                {
                    InitializePromoCodeComponent();
                }
            } }

        /// <summary>
        /// Back navigation is refused while a payment is in progress, or while a back is already
        /// running, unless the caller bypasses that check. Otherwise the session is finished under
        /// the semaphore before the base navigation runs.
        /// </summary>
        protected override async Task BackPreviousPage(bool byPassDoubleTouchProtection = false)
        {
            //If payment ongoing, back forbidden
            if (ScopedGUIService.IsPaying || (!byPassDoubleTouchProtection && IsBackInProgress))
            {
                Logger.LogWarning($"BACKPREVIOUS PROTECTED ON PAYMENT - {byPassDoubleTouchProtection} - {IsBackInProgress} ");
                return;
            }
            // Set before the semaphore wait, so a second touch arriving during the wait is
            // rejected by the check above.
            IsBackInProgress = true;

            Logger.LogWarning($"BACKPREVIOUS ON PAYMENT - {byPassDoubleTouchProtection} - {IsBackInProgress} ");
            await _lock.WaitAsync();
            try
            {
                await FinishPayment();
                // Passes true so the base navigation is not rejected by the back-in-progress flag
                // just set here.
                await base.BackPreviousPage(true);
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Same guards and order as BackPreviousPage: check the paying and back-in-progress flags,
        /// then finish the session under the semaphore, then navigate back.
        /// </summary>
        protected override async Task Back(bool byPassDoubleTouchProtection = false)
        {
            //If payment ongoing, back forbidden
            if (ScopedGUIService.IsPaying || (!byPassDoubleTouchProtection && IsBackInProgress))
            {
                Logger.LogWarning($"BACK PROTECTED ON PAYMENT - {byPassDoubleTouchProtection} - {IsBackInProgress} ");
                return;
            }
            IsBackInProgress = true;
            Logger.LogWarning($"BACK ON PAYMENT - {byPassDoubleTouchProtection} - {IsBackInProgress} ");
            try
            {
                await _lock.WaitAsync();
                await FinishPayment();
                await base.Back(true);
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// FinishPayment runs first so the event handlers are detached before leaving. After
        /// EndPaymentCompleted the status is already Suspended, so only the cleanup part of
        /// FinishPayment acts. Both back buttons are hidden for the next step.
        /// </summary>
        protected override async Task<bool> NavigateToNextStep(string stepCode = "Next")
        {
            await FinishPayment();
            NavigationHelper.KeepNextBackButtonHidden = true;
            ScopedGUIService.HideBackButton = true;
            return await base.NavigateToNextStep(stepCode);
        }

        protected override void GoToUnavailable([System.Runtime.CompilerServices.CallerMemberName] string caller = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0, [System.Runtime.CompilerServices.CallerFilePath] string file = "")
        {
            // Only the first call since the last BeginPayment proceeds; later calls from other
            // failing steps are logged and dropped.
            if (hasGoneToUnavailable)
            {
                Logger.LogWarning("GoToUnavailable() skipped, already called.");
                return;
            }
            hasGoneToUnavailable = true;
            // The session is finished on the renderer's context, then the page changes: blocking
            // here on the asynchronous finish would hold the context the finish needs.
            _ = InvokeAsync(async () =>
            {
                await FinishPayment();
                base.GoToUnavailable(caller, sourceLineNumber, file);
            });
        }

        /// <summary>
        /// Starts in loading state with the back button hidden; OnAfterRenderAsync clears both when
        /// the payment does not start immediately.
        /// </summary>
        protected override void OnInitialized()
        {
            try
            {
                base.OnInitialized();
                IsLoading = true;
                ScopedGUIService.HideBackButton = true;
            }
            catch (Exception e)
            {
                Logger.LogError(e, $"Error in OnInitialized: ");
            }
        }

        /// <summary>
        /// Guards against overlapping focus calls when renders follow each other before FocusAsync
        /// completes.
        /// </summary>
        bool _isFocusing = false;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                // First render only: registers FinishPayment as the back handler, copies price and
                // machine model onto the transaction, computes the amounts and builds the accepted
                // means.
                if (firstRender)
                {
                    NavigationHelper.OnBack = FinishPayment;

                    multiplePaymentTypes = Basket.PaymentTypes.Count > 1;

                    Context.CurrentTransaction.TotalPrice = Basket.Amount;
                    Context.CurrentTransaction.Model = Basket.Machine.Model;
                    PreparePaymentInfo();

                    ConfigureCashAcceptedList();

                    var hasFreePayment = Basket.PaymentTypes != null &&
                                         Basket.PaymentTypes.Contains(EPaymentType.Free);
                    // Nothing to pay or a free type selected: payment starts straight away.
                    // Otherwise the page is shown and the session is not opened here.
                    if (basketAmount <= 0 || hasFreePayment)
                    {
                        Logger.LogInformation("Free payment mode activated, beginning payment");
                        await BeginPayment();
                    }
                    else
                    {
                        IsLoading = false;
                        ScopedGUIService.HideBackButton = false;
                        await InvokeAsync(StateHasChanged);
                    }
                }

                if (!IsLoading)
                {
                    // A null Context means the element reference has not been bound to a rendered
                    // element yet, so there is nothing to focus.
                    if (MainPage.Context != null && !_isFocusing)
                    {
                        _isFocusing = true;
                        try
                        {
                            await MainPage.FocusAsync();
                        } catch (Exception e)
                        {
                            // Focus errors are only logged at debug level and never stop the
                            // render.
                            Logger.LogDebug(e,"Error on Focus on MainPage ");
                        }
                        _isFocusing = false;
                    }
                }

            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error in OnAfterRenderAsync ");
            }
        }

        /// <summary>
        /// Event when payment is refused.
        /// </summary>
        private async void PaymentClient_OnPaymentRefusedEvent(EPaymentType paymentType, string deviceId)
        {
            try
            {
                var currentStatus = await PaymentClient.GetStatus();
                // Only Opened, Error or Suspended sessions are ended here. Any other status means
                // the session is already over and the refusal is only logged.
                var possibleStatus = new List<EPaymentStatus> { EPaymentStatus.Opened, EPaymentStatus.Error, EPaymentStatus.Suspended };
                if (possibleStatus.Contains(currentStatus))
                {
                    await EndPaymentError(paymentType, deviceId);
                }
                else
                {
                    Logger.LogWarning("Cannot end refused payment : sesion already ended. Current status {Status}", currentStatus);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, $"Exception when processing OnPaymentRefusedEvent. Going to unavailable ");
                GoToUnavailable();
            }
        }

        /// <summary>
        /// Closes the session after a refusal. If the close fails, the unavailable page is shown
        /// and no state is changed. On success the status becomes Closed, the refused flag is
        /// raised for the view, and the paying flag and timeout are released.
        /// </summary>
        private async Task EndPaymentError(EPaymentType paymentType, string deviceId)
        {
            Logger.LogInformation("End payment");
            ScopedGUIService.HideBackButton = true;
            Logger.LogWarning($"Payment with type {paymentType} has been refused. Device id = {deviceId}. Closing session");

            var closeResult = await PaymentClient.CloseSession();
            if (!closeResult)
            {
                Logger.LogError("Unable to close session in PaymentRefused event. Going to unavailable");
                GoToUnavailable();
                return;
            }

            Context.PaymentStatus = EPaymentStatus.Closed;
            IsPaymentRefused = true;
            ScopedGUIService.IsPaying = false;
            ScopedGUIService.IsTimeoutEnabled = true;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Configure the authorized list of notes and coins that is fonction of the configuration
        /// </summary>
        private void ConfigureCashAcceptedList()
        {
            var moneyConfiguration = PaymentConfigurationService.GetMoneyConfiguration();

            PaymentMeanVMs.Clear();

            if (Basket.PaymentTypes.Contains(EPaymentType.Coin))
            {
                if (moneyConfiguration.ListCoin.Count != 0)
                {
                    PaymentMeanVMs.Add(new Models.Payment.PaymentMeanVM
                    {
                        Type = EPaymentType.Coin,
                        AcceptedValue = moneyConfiguration.ListCoin
                    });
                }
                else if (moneyConfiguration.Token.Enabled)
                {
                    PaymentMeanVMs.Add(new Models.Payment.PaymentMeanVM
                    {
                        Type = EPaymentType.Token,
                        AcceptedValue = new List<decimal> { moneyConfiguration.Token.Value }
                    });
                }
            }

            if (Basket.PaymentTypes.Contains(EPaymentType.Bill) && moneyConfiguration.ListBill.Count != 0)
            {
                PaymentMeanVMs.Add(new Models.Payment.PaymentMeanVM
                {
                    Type = EPaymentType.Bill,
                    AcceptedValue = moneyConfiguration.ListBill
                });
            }
        }

        /// <summary>
        /// Event when money is inserted in Payment Service
        /// </summary>
        /// <param name="paymentType"></param>
        /// <param name="deviceId"></param>
        /// <param name="amount"></param>
        private async void PaymentClient_OnMoneyInsertedEvent(EPaymentType paymentType, string deviceId, decimal amount)
        {
            try
            {
                Logger.LogInformation($"Amount {amount} entered in payment type {paymentType}. Device id = {deviceId}");

                basketAmount = Math.Max(basketAmount - amount, 0);

                if (Context.CurrentTransaction.MoneyDetails == null)
                    Context.CurrentTransaction.MoneyDetails = new List<draveza.model.MoneyDetails>();

                // Runs before this insertion is recorded, because the restore overwrites
                // PayedPrice with the previous transaction's total; the amount below is then added
                // on top.
                await RestoreMoneyDetailsAsync();

                // A Free insertion is recorded only when no money detail exists yet. Every other
                // type is always recorded.
                if (Context.CurrentTransaction.MoneyDetails.Count <= 0 ||
                    paymentType != EPaymentType.Free /* Handle FREE money detail at the end of the method */)
                {
                    var moneyDetails =
                        Context.CurrentTransaction.MoneyDetails.Find(m => m.MeanOfPayment == paymentType.ToString());

                    if (moneyDetails == null)
                    {
                        moneyDetails = new draveza.model.MoneyDetails
                        {
                            Amount = amount,
                            MeanOfPayment = paymentType.ToString()
                        };
                        Context.CurrentTransaction.MoneyDetails.Add(moneyDetails);
                    }
                    else moneyDetails.Amount += amount;

                    if (!Context.TypesUsed.Contains(paymentType))
                        Context.TypesUsed.Add(paymentType);

                    Context.CurrentTransaction.PayedPrice += amount;
                }

                // Exact comparison works because the subtraction above is floored at zero.
                if (basketAmount == 0) await EndPaymentCompleted();

                await InvokeAsync(StateHasChanged);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Exception when treating code in OnMoneyInsertedEvent");
            }
        }

        /// <summary>
        /// Merges money from an earlier transaction into the current one, once per previous id. It
        /// does nothing without a previous id or once the merge is flagged done. If the previous
        /// transaction paid nothing or has no details, the flag stays unset and the lookup repeats
        /// on the next insertion.
        /// </summary>
        private async Task RestoreMoneyDetailsAsync(CancellationToken token = default)
        {
            if (string.IsNullOrWhiteSpace(Context.PreviousTransactionId))
            {
                return;
            }

            if (Context.IsBackupPreviousTransactionIdSuccess)
            {
                return;
            }

            var previousTransaction = await StatisticsClient.GetTransaction(Context.PreviousTransactionId, token);
            if (previousTransaction == null ||
                previousTransaction.PayedPrice == 0 ||
                previousTransaction.MoneyDetails == null ||
                previousTransaction.MoneyDetails.Count == 0)
            {
                return;
            }

            Context.CurrentTransaction.PreviousPayedPrice = previousTransaction.PayedPrice;
            Context.CurrentTransaction.PayedPrice = previousTransaction.PayedPrice;

            // An empty list takes the previous details as they are. Otherwise amounts are summed
            // per means of payment, and new entries are added as copies.
            if (Context.CurrentTransaction.MoneyDetails.Count == 0)
            {
                Context.CurrentTransaction.MoneyDetails.AddRange(previousTransaction.MoneyDetails);
            }
            else foreach (var moneyDetail in previousTransaction.MoneyDetails)
                {
                    var currentMoney =
                        Context.CurrentTransaction.MoneyDetails.FirstOrDefault(m =>
                            m.MeanOfPayment == moneyDetail.MeanOfPayment);

                    if (currentMoney != null)
                        currentMoney.Amount += moneyDetail.Amount;
                    else
                        Context.CurrentTransaction.MoneyDetails.Add(new draveza.model.MoneyDetails
                        {
                            Amount = moneyDetail.Amount,
                            MeanOfPayment = moneyDetail.MeanOfPayment
                        });
                }

            Context.IsBackupPreviousTransactionIdSuccess = true;
        }

        /// <summary>
        /// Begin method starts payment. It initializes promo code component, open Payment session and handle payment status
        /// </summary>
        /// <returns></returns>
        protected async Task BeginPayment()
        {
            // Re-arms GoToUnavailable for this payment attempt.
            hasGoneToUnavailable = false;
            // First pass under the semaphore only checks whether a payment is already running.
            // Returning inside the try still releases through the finally.
            await _lock.WaitAsync();
            try
            {
                if (ScopedGUIService.IsPaying)
                    return;
            }
            catch (Exception e)
            {
                Logger.LogWarning(e, "Error when checking payment state ");
            }
            finally
            {
                _lock.Release();
            }

            await _lock.WaitAsync();
            try
            {
                var stepSw = Stopwatch.StartNew();
                
                PayeWithReceipt = false;
                ShowPromoCodeComponent = false;
                IsPaymentRefused = false;
                ScopedGUIService.IsPaying = true;
                ScopedGUIService.HideBackButton = true;
                ScopedGUIService.IsTimeoutEnabled = false;
                NavigationHelper.OnBack = FinishPayment;
                await InvokeAsync(StateHasChanged);
                
                stepSw.Stop();
                Logger.LogDebug("Marlo BeginPaymentAsync 1: UI state initialized in {0}ms", stepSw.ElapsedMilliseconds);
                
                stepSw.Restart();
                var basketAddonChoices = Basket.Addons.ToList();
                BasketAddons = Basket.Program.AddOns.Where(a => basketAddonChoices.FirstOrDefault(s => s.Choice && s.Name.Equals(a.Name)) != null)
                                          .OrderBy(a => a.Order).ToList();
                UpdateBasketAmount();

                Logger.LogInformation("Begin Payment of {Amount} ", basketAmount);
                
                stepSw.Stop();
                Logger.LogDebug("Marlo BeginPaymentAsync 2: Basket addons filtered in {0}ms", stepSw.ElapsedMilliseconds);

                stepSw.Restart();
                var hasFreePayment = Basket.PaymentTypes != null && Basket.PaymentTypes.Contains(EPaymentType.Free);
                // Si le montant du panier est 0 on valide cette étape
                if (basketAmount <= 0 || hasFreePayment)
                {
                    // The Free type is added so that EndPaymentCompleted sees it and skips
                    // suspending a session that was never opened. Example: a 0.00 basket adds
                    // Free, reports 0.00 as inserted, basketAmount stays 0 and the flow moves to
                    // the next step.
                    if (!hasFreePayment)
                        Basket.PaymentTypes.Add(EPaymentType.Free);
                    Logger.LogInformation("Free payment mode activated, moving to next step");
                    // The async void handler is not awaited. It runs while the semaphore is still
                    // held, and the finally below releases it on return.
                    PaymentClient_OnMoneyInsertedEvent(EPaymentType.Free, EPaymentType.Free.ToString(), Basket.Amount);

                    return;
                }
                stepSw.Stop();
                Logger.LogDebug("Marlo BeginPaymentAsync 3: Checked free payment mode in {0}ms", stepSw.ElapsedMilliseconds);

                // Here we suppose that payment service is started.
                stepSw.Restart();
                // Removing before adding keeps exactly one subscription per handler when
                // BeginPayment runs more than once.
                PaymentClient.OnMoneyInsertedEvent -= PaymentClient_OnMoneyInsertedEvent;
                PaymentClient.OnMoneyInsertedEvent += PaymentClient_OnMoneyInsertedEvent;
                PaymentClient.OnPaymentRefusedEvent -= PaymentClient_OnPaymentRefusedEvent;
                PaymentClient.OnPaymentRefusedEvent += PaymentClient_OnPaymentRefusedEvent;
                
                stepSw.Stop();
                Logger.LogDebug("Marlo BeginPaymentAsync 4: Events registered in {0}ms", stepSw.ElapsedMilliseconds);

                stepSw.Restart();
                await HardwareChecker.CheckHardwareAsync(Basket.Machine.Id, true);
                // The machine is looked up after the hardware check. A missing or unavailable
                // machine logs an empty or real id and stops the payment.
                var machine = Context.Machines.FirstOrDefault(m => m.Id.Equals(Basket.Machine.Id));
                if ((machine == null) || !machine.IsAvailable)
                {
                    var id = machine?.Id ?? "";
                    Logger.LogCritical("Machine {Id} is not available", id);
                    GoToUnavailable();
                    return;
                }
                
                stepSw.Stop();
                Logger.LogDebug("Marlo BeginPaymentAsync 5: Hardware and machine status checked in {0}ms", stepSw.ElapsedMilliseconds);

                // Checking for old payment status
                stepSw.Restart();
                Context.PaymentStatus = await PaymentClient.GetStatus();
                
                stepSw.Stop();
                Logger.LogDebug("Marlo BeginPaymentAsync 6: Payment status fetched in {0}ms", stepSw.ElapsedMilliseconds);

                stepSw.Restart();
                var paymentsStr = string.Join(',', Basket.PaymentTypes);
                var lastPaymentsStr = string.Join(',', Context.LastPaymentTypeUsed);
                // There is suspended session, closing it
                if (Context.LastPaymentTypeUsed.Count > 0 && Context.PaymentStatus == EPaymentStatus.Suspended)
                {
                    // The suspended session contains payment types that are no longer selected
                    if (Context.LastPaymentTypeUsed.Count != Basket.PaymentTypes.Count
                        || !Context.LastPaymentTypeUsed.All(p => Basket.PaymentTypes.Contains(p)))
                    {
                        var res = await PaymentClient.CloseSession();
                        if (!res)
                        {
                            Logger.LogError("Unable to close last session with {LastTypes}", lastPaymentsStr);
                            GoToUnavailable();
                            return;
                        }

                        Context.PaymentStatus = EPaymentStatus.None;
                        Context.LastPaymentTypeUsed.Clear();
                    }
                }
                stepSw.Stop();
                Logger.LogDebug("Marlo BeginPaymentAsync 7: Suspended session checked/closed in {0}ms", stepSw.ElapsedMilliseconds);

                stepSw.Restart();
                if (!Basket.PaymentTypes.Contains(EPaymentType.Free))
                {
                    // The payment service is not in a session or session is suspended => we open or resume session
                    if (Context.PaymentStatus == EPaymentStatus.None || Context.PaymentStatus == EPaymentStatus.Closed)
                    {
                        // None or Closed opens a new session for basketAmount, which already
                        // subtracts money held from earlier.
                        if (!await PaymentClient.OpenSession(basketAmount, Basket.PaymentTypes))
                        {
                            Logger.LogError($"Unable to open session for payment for amount {basketAmount:0.00} with payment type {paymentsStr}");
                            GoToUnavailable();
                            return;
                        }
                    
                        Logger.LogInformation($"Payment session correctly opened for type {paymentsStr} for amount {basketAmount:0.00}");
                    }
                    else if (Context.PaymentStatus == EPaymentStatus.Suspended)
                    {
                        // A suspended session is resumed with dueAmount rather than basketAmount.
                        if (!await PaymentClient.ResumeSession(dueAmount, Basket.PaymentTypes))
                        {
                            Logger.LogError($"Unable to resume session for payment for amount {basketAmount:0.00} with payment type {paymentsStr}");
                            GoToUnavailable();
                            return;
                        }
                    
                        Logger.LogInformation($"Payment session correctly resumed for type {paymentsStr} for amount {basketAmount:0.00}");
                    }
                    else
                    {
                        // Any other status, such as Opened or Error, is treated as inconsistent
                        // and ends on the unavailable page.
                        List<EPaymentStatus> possibleStatus = new List<EPaymentStatus>{ EPaymentStatus.None, EPaymentStatus.Closed, EPaymentStatus.Suspended};
                        Logger.LogCritical("Payment status invalid ! current status {Status}, should be {Waited}",Context.PaymentStatus,string.Join(',', possibleStatus));
                        GoToUnavailable();
                        return;
                    }

                    Context.PaymentStatus = EPaymentStatus.Opened;
                    // Copied, so later changes to the basket's types do not alter the record used
                    // for the suspended-session check above.
                    Context.LastPaymentTypeUsed = new List<EPaymentType>(Basket.PaymentTypes);
                    stepSw.Stop();
                    Logger.LogDebug("Marlo BeginPaymentAsync 8: Payment session opened/resumed in {0}ms", stepSw.ElapsedMilliseconds);

                    stepSw.Restart();
                    var canBeClosed = await PaymentClient.CanSessionBeClosed();

                    // The back button is always hidden for card payments. For other types it is
                    // shown only when the service reports the session can be closed, and the
                    // inactivity timeout follows the same answer.
                    if (Basket.PaymentTypes.Contains(EPaymentType.CreditCard))
                    {
                        ScopedGUIService.HideBackButton = true;
                    }
                    else
                    {
                        ScopedGUIService.HideBackButton = !canBeClosed;    
                    }
                    ScopedGUIService.IsTimeoutEnabled = canBeClosed;

                    Logger.LogInformation("New payment status : {Status}", Context.PaymentStatus);
                    stepSw.Stop();
                    Logger.LogDebug("Marlo BeginPaymentAsync 9: Checked if session can be closed in {0}ms", stepSw.ElapsedMilliseconds);
                }
                else
                {
                    Logger.LogInformation("Free payment mode activated, moving to next step");
                    PaymentClient_OnMoneyInsertedEvent(EPaymentType.Free, EPaymentType.Free.ToString(), Basket.Amount);
                    await NavigateToNextStep();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to initialize payment component");
                GoToUnavailable();
            }
            finally
            {
                // Runs on every exit from the second pass, including the early returns, so loading
                // always ends and the semaphore is released.
                IsLoading = false;
                _lock.Release();
                await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// Method call to clean component on the first router before quit the page.
        /// </summary>
        private async Task<bool> FinishPayment()
        {
            try
            {
                ScopedGUIService.IsTimeoutEnabled = true;

                PaymentClient.OnMoneyInsertedEvent -= PaymentClient_OnMoneyInsertedEvent;
                PaymentClient.OnPaymentRefusedEvent -= PaymentClient_OnPaymentRefusedEvent;

                if (Context.PaymentStatus == EPaymentStatus.Opened)
                {
                    //if cash, suspend session to manage credit by using other cash payment
                    if (Context.CurrentTransaction.PayedPrice > 0)
                    {
                        Logger.LogInformation("Disposing Payment : suspending payment session");
                        if (!await PaymentClient.SuspendSession())
                        {
                            Logger.LogCritical("Unable to suspend payment session !");
                            hasGoneToUnavailable = true;
                            // The base version is called directly, because this class's override
                            // would run FinishPayment again. The flag is set so later overrides
                            // calls are skipped.
                            base.GoToUnavailable();
                        }
                        else
                        {
                            Context.PaymentStatus = EPaymentStatus.Suspended;
                        }
                    }
                    // if no cash, close session
                    else
                    {
                        Logger.LogInformation("Disposing Payment : closing payment session");
                        if (!await PaymentClient.CloseSession())
                        {
                            hasGoneToUnavailable = true;
                            base.GoToUnavailable();
                        }
                        else
                        {
                            Context.PaymentStatus = EPaymentStatus.None;
                        }
                    }

                    Logger.LogInformation("New payment status : {Status}", Context.PaymentStatus);
                }

                // Clearing the payment types happens whatever the status, so the next visit starts
                // with no type selected.
                Basket.PaymentTypes.Clear();
                Context.NbRefresh = 0;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error in Payment DisposeAsync");
            }
            return true;
        }

        /// <summary>
        /// Update the amount remaining due for payment.
        /// </summary>
        private void UpdateBasketAmount()
        {
            dueAmount = Math.Max(0, Basket.Amount - (Basket.PromotionValue ?? 0));
            if (!Basket.PaymentTypes.Contains(EPaymentType.CreditCard))
            {
                if (Context.AvailableAmount > 0)
                {
                    Logger.LogInformation("No credit card so use {Amount} already inserted", Context.AvailableAmount);
                }

                // Basket amount is the ramining amount after number insert
                basketAmount = Math.Max(0, dueAmount - Context.AvailableAmount);
            }
            else
            {
                //Si carte on maintient le prix
                basketAmount = dueAmount;
            }
        }

        /// <summary>
        /// The amount is completed, so payment is validated
        /// </summary>
        /// <returns></returns>
        private async Task<bool> EndPaymentCompleted()
        {
            var result = false;
            if (Basket.PaymentTypes.Contains(EPaymentType.Free))
            {
                result = true;
            }
            else
            {
                result = await PaymentClient.SuspendSession();
                if (result)
                {
                    Context.PaymentStatus = EPaymentStatus.Suspended;
                    Logger.LogInformation("End payment : payment accepted. Suspending session until end");
                }
            }

            // The voucher burn runs before the result is checked. A burn error is only logged and
            // does not change the result or the navigation.
            if (!string.IsNullOrEmpty(Basket.PromoCode))
            {
                try
                {
                    await VoucherProvider.BurnVoucher(Basket.PromoCode);
                    Logger.LogInformation("Burnt voucher code {Code} of value {Amount}", Basket.PromoCode, Basket.PromotionValue);
                }
                catch (Exception e)
                {
                    //We don't manage promotion, go to the next step
                    Logger.LogError(e, "Error when burning voucher {Code}", Basket.PromoCode);
                }
            }

            if (result)
            {
                await NavigateToNextStep();
            }
            else
            {
                Logger.LogCritical("Unable to suspend session for payment after for amount {BasketAmount:0.00} with payment type {Types}", basketAmount, string.Join(',', Basket.PaymentTypes));
                GoToUnavailable();
            }
            return result;
        }

        /// <summary>
        /// A transaction with some addons are not designed to be edited
        /// </summary>
        private void PreparePaymentInfo()
        {
            var basketAddonChoices = Basket.Addons.ToList();
            BasketAddons = Basket.Program.AddOns.Where(a => basketAddonChoices.FirstOrDefault(s => s.Choice && s.Name.Equals(a.Name)) != null)
                                                .OrderBy(a => a.Order).ToList();
            dueAmount = Math.Max(0, Basket.Amount - (Basket.PromotionValue ?? 0));
            if (!Basket.PaymentTypes.Contains(EPaymentType.CreditCard))
            {
                if (Context.AvailableAmount > 0)
                {
                    Logger.LogInformation("No credit card so use {Amount} already inserted", Context.AvailableAmount);
                }
                // Basket amount is the ramining amount after number insert
                basketAmount = Math.Max(0, dueAmount - Context.AvailableAmount);
            }
            else
            {
                // Keep the old value
                basketAmount = dueAmount;
            }
        }

        /// <summary>
        /// Show the promo code component
        /// </summary>
        protected void ApplyPromoCode()
        {
            ShowPromoCodeComponent = true;
        }

        [Parameter]
        public bool ShowKeyboard { get; set; }

        /// <summary>
        /// Initialize promo queue with old value if existing or to null
        /// </summary>
        protected async Task InitializePromoCodeComponent()
        {
            try
            {
                await _lock.WaitAsync();
                Logger.LogInformation("Begin promo code");
                Context.NbRefresh = 0;
                if (!string.IsNullOrWhiteSpace(Basket.PromoCode))
                {
                    promoCode = Basket.PromoCode;
                }
                Basket.PromoCode = null;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to initialize promo code component");
                await IgnorePromoCode();
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Method to ignore promotion and continue the payment without promotion value when it's possible 
        /// </summary>
        protected async Task IgnorePromoCode()
        {
            await _lock.WaitAsync();
            try
            {
                if (IsLoading)
                    return;
                IsLoading = true;

                Logger.LogInformation("User click on: ignore promo code");

                Logger.LogInformation("End promo code");

                Context.CurrentTransaction.PromotionAmount = null;
                Context.CurrentTransaction.PromotionCode = null;
                promoCode = null;
                Basket.PromoCode = null;
                Basket.PromotionValue = null;
                ShowPromoCodeComponent = false;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to ignore promo code step");
                GoToUnavailable();
            }
            finally
            {
                _lock.Release();
                IsLoading = false;
                UpdateBasketAmount();
            }
        }

        /// <summary>
        /// Method validation of promotion code. It can be a correct value (the amount is taken in basket and we continue to the next step) or a wrong method (we stay on the promotion code component with a message error).  
        /// </summary>
        /// <returns></returns>
        protected async Task ValidatePromoCode()
        {
            try
            {
                // The loading flag rejects repeated taps while a lookup is running.
                if (IsLoading)
                    return;

                IsLoading = true;

                await InvokeAsync(StateHasChanged);

                draveza.model.Marketing.Voucher voucher = null;
                if (!string.IsNullOrEmpty(promoCode))
                {
                    voucher = await VoucherProvider.GetVoucher(promoCode);
                }

                if (voucher != null)
                {
                    promoCodeServiceUnvalable = false;
                    Basket.PromoCode = promoCode;
                    Basket.PromotionValue = voucher.Amount;
                    Context.CurrentTransaction.PromotionCode = promoCode;
                    // Stored as text with two decimals, so 2.5 becomes "2.50"; OnParametersSet
                    // tests this string.
                    Context.CurrentTransaction.PromotionAmount = Basket.PromotionValue.Value.ToString("0.00");
                    Logger.LogInformation("User click on: valide promo code {PromoCode} with discount of {Value}", voucher.Code, voucher.Amount);

                    Logger.LogInformation("End promo code");
                    ShowPromoCodeComponent = false;
                    PromoCodeAdded = true;
                }
                else
                {
                    Basket.PromoCode = null;
                    // Zero rather than null, so UpdateBasketAmount subtracts nothing.
                    Basket.PromotionValue = 0;
                    Context.CurrentTransaction.PromotionCode = null;
                    Context.CurrentTransaction.PromotionAmount = null;
                    promoCodeIsInvalid = true;

                    Logger.LogWarning("User entered invalid promo code : {Code}", promoCode);
                }
                UpdateBasketAmount();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to validate promo code");
                promoCodeServiceUnvalable = true;
                // IgnorePromoCode does nothing while loading.
                IsLoading = false;
                await IgnorePromoCode();
            }
            finally
            {
                IsLoading = false;
                await InvokeAsync(StateHasChanged);
            }
            return;
        }

        /// <summary>
        /// Method verifying that the promotion is an amount ratio.
        /// </summary>
        /// <param name="voucher">Voucher to verify</param>
        /// <returns>boolean that verify the ratio</returns>
        private bool CheckPromoIsValid(draveza.model.Marketing.Voucher voucher)
        {
            // Strictly less than the basket amount: a voucher of 10 on a basket of 10 returns
            // false.
            return voucher.Amount < Basket.Amount;
        }

        /// <summary>
        /// Key command method
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected async Task KeyDown(KeyboardEventArgs e)
        {
            // Ctrl for free payment simulating, on a kiosk set up as a simulator only
            if (e.Key.Equals("Control") && SystemOptions.Value.IsSimulator)
            {
                var paymentTypes = EPaymentType.Free;
                Logger.LogInformation("{Key} key pressed : payment by {Type}", e.Key, paymentTypes);
                Basket.PaymentTypes.Clear();
                Basket.PaymentTypes.Add(paymentTypes);

                await BeginPayment();
            }
            else
            {
                Logger.LogDebug("Key : {Key}", e.Key);
            }
        }
        #region IDisposable Support
        /// <summary>
        /// Standard dispose pattern: the paying flag is cleared and the client handlers are
        /// detached again, so a component removed without passing through FinishPayment stops
        /// receiving events. Runs once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ScopedGUIService.IsPaying = false;
                    PaymentClient.OnMoneyInsertedEvent -= PaymentClient_OnMoneyInsertedEvent;
                    PaymentClient.OnPaymentRefusedEvent -= PaymentClient_OnPaymentRefusedEvent;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
