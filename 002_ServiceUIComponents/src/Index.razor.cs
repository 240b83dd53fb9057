using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using ServiceUI.Services;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.Index;
using ServiceUI.Services.SleepMode;
using ServiceUI.Services.Tools;
using draveza.model.Payment;
using ServiceUI.Models;
using ServiceUI.Services.Clients.Abstractions;
using ServiceUI.Services.i18n.Abstractions;

using draveza.model;
using draveza.service.client;

namespace ServiceUI.Components
{
    public class IndexBase : ServiceUIComponentBase, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance for the life of the process. The dryer
        /// first-time call runs once per process, not once per visit to this page.
        /// </summary>
        private static bool FirstTimeSetAllowAllMachinesOperation { get; set; } = false;

        [Inject]
        protected IRotatingIndexScreen RotatingIndexScreen { get; set; }

        [Inject]
        protected II18nService I18nService { get; set; }

        [Inject]
        protected IOptions<UiConfiguration> UiOptions { get; set; }

        [Inject]
        private IServicesChecker ServicesChecker { get; set; }

        [Inject]
        private IStatisticsClient StatisticsClient { get; set; }

        [Inject]
        private ITelemetryClient TelemetryClient { get; set; }

        [Inject]
        private ILogger<IndexBase> Logger { get; set; }

        [Inject]
        private IHardwareChecker HardwareChecker { get; set; }

        [Inject]
        private IHardwareClient HardwareClient { get; set; }

        [Inject]
        private IPaymentClient PaymentClient { get; set; }

        [Inject]
        protected FidelityService FidelityService { get; set; }
        [Inject]
        protected IOptions<UiConfiguration> UiCOnfiguration { get; set; }

        [Inject]
        private ISleepModeWorker SleepModeWorker { get; set; }

        [Inject]
        private HardwareOperationManager HardwareOperationManager { get; set; }

        [Inject]
        private HardwareCheckerIntervalController HardwareCheckerIntervalController { get; set; }

        /// <summary>
        /// Per instance. StopTimer disposes and nulls it. From then on
        /// CheckHardwareAnyMachineIsNotInError returns false without checking anything.
        /// </summary>
        private SemaphoreSlim _semaphoreCheckErrorTimer = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, so only one CheckErrorElapsedEventHandler run at a time across all instances of
        /// this page.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Taps are tried with WaitAsync(0). A tap that arrives while another is being processed is
        /// dropped, not queued.
        /// </summary>
        private readonly SemaphoreSlim touchSemaphoreSlim = new SemaphoreSlim(1, 1);


        protected ElementReference MainPage { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            try
            {
                if (firstRender)
                {
                    try
                    {
                        IsLoading = true;

                        ScopedGUIService.HideBackButton = true;
                        ScopedGUIService.ShowLogoGalvaRio = UiCOnfiguration.Value.ShowLogoGalvaRio;
                        await InvokeAsync(StateHasChanged);

                        // Unsubscribed in Dispose. Subscribing only on first render keeps it to
                        // one handler per instance.
                        RotatingIndexScreen.PropertyChanged += ChangingScreenAsync;
                        RotatingIndexScreen.StartTimer();

                        await InitializeHardwareAsync();

                        // The flag is set before the awaited call. If that call throws, the
                        // exception is caught below and later visits do not retry it.
                        if (!FirstTimeSetAllowAllMachinesOperation)
                        {
                            FirstTimeSetAllowAllMachinesOperation = true;
                            Logger.LogInformation($"First time allow all machines operation on index");
                            await HardwareOperationManager.AllowRunningDryerOperationAtFirstTime();
                        }

                        await HardwareOperationManager.AllowTrackingOperationAllMachines();
                        await HardwareOperationManager.OutOperationAllAvailableMachines();

                        await InitCycle();

                        Basket.Reset();
                        ScopedGUIService.SelectedLanguage = new CultureInfo(I18nService.DefaultLanguage);

                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex, "Error on OnAfterRenderAsync ");
                        GoToUnavailable();
                    }
                    finally
                    {
                        IsLoading = false;
                        await InvokeAsync(StateHasChanged);
                    }

                    // Start sleep mode worker
                    await SleepModeWorker.StartAsync(Navigation);
                }

                // Runs on every render so the main element keeps focus and KeyDown keeps receiving
                // keys.
                await KeepFocusAsync();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error on OnAfterRenderAsync ");
            }
        }

        private async Task KeepFocusAsync()
        {
            if (!IsLoading)
            {
                // Context is null until the element has been rendered. _isFocusing stops
                // overlapping FocusAsync calls from renders that follow each other quickly.
                if (MainPage.Context != null && !_isFocusing)
                {
                    _isFocusing = true;
                    try
                    {
                        await MainPage.FocusAsync();
                    }
                    catch (Exception e)
                    {
                        Logger.LogDebug(e, "Error on Focus on MainPage ");
                    }
                    _isFocusing = false;
                }
            }
        }
        /// <summary>
        /// Must be async void to match the PropertyChanged signature. InvokeAsync moves the
        /// re-render onto the renderer's context.
        /// </summary>
        private async void ChangingScreenAsync(object sender, PropertyChangedEventArgs e)
        {
            await InvokeAsync(StateHasChanged);
        }

        private async Task<bool> CheckHardwareAnyMachineIsNotInError()
        {
            // WaitAsync(0) returns at once. If a check is already running, the result is false,
            // and callers cannot tell that from "no machine ok".
            if (_semaphoreCheckErrorTimer != null && await _semaphoreCheckErrorTimer?.WaitAsync(0))
            {
                try
                {
                    Logger.LogDebug("Entering CheckHardwareAnyMachineIsNotInError");
                    var result = await CheckHardwareAnyMachineIsNotInErrorExecute();
                    Logger.LogDebug("Exiting CheckHardwareAnyMachineIsNotInError");
                    return result;
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Error on CheckHardwareAnyMachineIsNotInError: ");
                }
                finally
                {
                    _semaphoreCheckErrorTimer?.Release();
                }
            }

            return false;
        }

        private async Task<bool> CheckHardwareAnyMachineIsNotInErrorExecute()
        {
            try
            {
                // Removing before adding keeps exactly one subscription even if the handler is
                // already attached. The finally removes it again, so it only logs during this
                // explicit check.
                HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;
                HardwareChecker.OnMachineHardwareChecked += HardwareChecker_OnMachineHardwareChecked;

                try
                {
                    await HardwareChecker.CheckHardwareAsync(true);

                    Logger.LogDebug("Check hardware finished");
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Error while checking hardware");
                }

                var machines = await HardwareChecker.GetMachinesAsync();
                // A null machine list counts the same as an empty one: no machine available.
                var machinesAvailable = machines?.Where(m => !m.IsInError);

                if (machinesAvailable != null && machinesAvailable.Any())
                {
                    Logger.LogDebug("one machine or more ok");
                    return true;
                }

                Logger.LogDebug("No machine ok");
                return false;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error while checking hardware");
            }
            finally
            {
                HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;
            }

            return false;
        }

        private void HardwareChecker_OnMachineHardwareChecked(object sender, ServiceUI.Models.Configuration.MachineUI machine, HardwareInfo hardwareInfo)
        {
            if (!machine.IsInError)
            {
                Logger.LogDebug("Machine {Id} is ok", machine.Id);
            }
        }

        /// <summary>
        /// Fires for each machine checked by the timer and re-reads the whole list each time. If
        /// none is free of error the kiosk goes to unavailable. Otherwise the check list is
        /// narrowed with SetOnlyRunningMachinesToCheckList.
        /// </summary>
        private async void HardwareChecker_OnMachineHardwareCheckedTimer(object sender, ServiceUI.Models.Configuration.MachineUI machine, HardwareInfo hardwareInfo)
        {
            try
            {
                var machines = await HardwareChecker.GetMachinesAsync();
                var machinesAvailable = machines?.Where(m => !m.IsInError);

                if (machinesAvailable == null || !machinesAvailable.Any())
                {
                    Logger.LogError("All machine in error, go to Unavailable");

                    GoToUnavailable();

                    return;
                }

                await HardwareCheckerIntervalController.SetOnlyRunningMachinesToCheckList();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error in HardwareChecker_OnMachineHardwareCheckedTimer");
            }
        }

        /// <summary>
        /// The check list is widened to all machines before the forced check, so every machine's
        /// state is refreshed before availability is judged.
        /// </summary>
        private async Task<bool> InitializeHardwareAsync()
        {
            await HardwareCheckerIntervalController.SetAllMachineToCheckList();

            await HardwareChecker.GetMachinesAsync();

            // The result is not used. The list is re-read below because this check may have been
            // skipped by the semaphore.
            await CheckHardwareAnyMachineIsNotInError();

            var machines = await HardwareChecker.GetMachinesAsync();
            var machinesAvailable = machines?.Where(m => !m.IsInError);

            if (machinesAvailable == null || !machinesAvailable.Any())
            {
                Logger.LogError("All machine in error, go to Unavailable");

                GoToUnavailable();

                return false;
            }

            // Same remove-then-add pattern, so repeated initializations never attach the timer
            // handler twice.
            HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareCheckedTimer;
            HardwareChecker.OnMachineHardwareChecked += HardwareChecker_OnMachineHardwareCheckedTimer;

            HardwareChecker.CheckInterval = 0;
            HardwareChecker.StartTimerAsync();

            await HardwareOperationManager.RegisterMachineUIStateChange(true);

            return true;
        }

        private async void CheckErrorElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            //Empêche plusieurs exécutions simultanées
            if (!await _semaphore.WaitAsync(0))
            {
                Logger.LogWarning("CheckErrorElapsedEventHandler is already running, skipping this execution.");
                return;
            }

            try
            {
                await CheckHardwareAnyMachineIsNotInError();
                var machines = await HardwareChecker.GetMachinesAsync();
                // Unlike the other checks, disabled machines also count as unavailable here. A
                // null list throws, and the exception is only logged.
                if (!machines.Where(m => !m.IsInError && !m.IsDisabled).Any())
                {
                    Logger.LogInformation("CheckErrorElapsedEventHandler: All machine in error: " + JsonConvert.SerializeObject(machines));
                    Logger.LogError("CheckErrorElapsedEventHandler: All machine in error, go to Unavailable");

                    GoToUnavailable();
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, "Error in CheckErrorElapsedEventHandler");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Handles the touch event while preventing multiple simultaneous executions.
        /// </summary>
        protected async Task OnTouch()
        {
            if (await touchSemaphoreSlim.WaitAsync(0))
            {
                try
                {
                    Logger.LogWarning("Touch processed.");
                    await OnTouchAsyncProcess();
                }
                finally
                {
                    touchSemaphoreSlim.Release();
                }
            }
            else
            {
                Logger.LogWarning("Already processing, tap ignored.");
            }
        }

        protected async Task OnTouchAsyncProcess()
        {
            try
            {
                IsLoading = true;
                await InvokeAsync(StateHasChanged);

                // Detaches the per-machine handlers first, so a timer event cannot send the kiosk
                // to unavailable while the purchase is starting.
                StopTimer();

                await HardwareCheckerIntervalController.SetAllMachineToCheckList();

                // Not awaited. The hardware check runs while the services are being checked.
                HardwareChecker.CheckHardwareAsync();

                await ServicesChecker.IsAllServicesAvailable();

                if (ServicesChecker.AreServicesAvailable)
                {
                    try
                    {
                        // A failed pause is only logged; the purchase still starts.
                        if (!await TelemetryClient.Pause())
                        {
                            Logger.LogWarning("Unable to pause telemetry client");
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogWarning(e, "Unable to pause telemetry client");
                    }

                    // A fresh transaction for the new customer. If it is still set when this page
                    // initializes again, CleanUpStatisticsService saves it as a timeout.
                    Context.CurrentTransaction = new StatisticsTransaction();
                    Logger.LogInformation($"User click on: ATL - start cycle");
                    await NavigateToNextStep();
                }
                else
                {
                    GoToUnavailable();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error when trying to begin cycle");
                GoToUnavailable();
            }
            finally
            {
                IsLoading = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        protected override void GoToUnavailable([CallerMemberName] string caller = "",
            [CallerLineNumber] int sourceLineNumber = 0,
            [CallerFilePath] string file = "")
        {
            // Runs even when a navigation is already under way, so the handlers are detached in
            // every case.
            StopTimer();
            if (_movingToAnotherPage)
            {
                return;
            }

            // Double-checked: the unlocked read is a fast path, and the re-check under the lock
            // lets only one navigation win between unavailable and the next step.
            lock (_movingToAnotherPageLock)
            {
                if (_movingToAnotherPage)
                {
                    return;
                }
                _movingToAnotherPage = true;
                base.GoToUnavailable(caller, sourceLineNumber, file);
            }
        }

        protected override Task<bool> NavigateToNextStep(string stepCode = "Next")
        {
            StopTimer();
            if (_movingToAnotherPage)
            {
                // Reports success without navigating once another navigation has claimed the page.
                return Task.FromResult(true);
            }

            lock (_movingToAnotherPageLock)
            {
                if (_movingToAnotherPage)
                {
                    return Task.FromResult(true);
                }
                _movingToAnotherPage = true;
                return base.NavigateToNextStep(stepCode);
            }
        }

        private void StopTimer()
        {
            try
            {
                HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareCheckedTimer;
                HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;

                // Not recreated for this instance. Hardware checks through
                // CheckHardwareAnyMachineIsNotInError stop returning true after this.
                _semaphoreCheckErrorTimer?.Dispose();
                _semaphoreCheckErrorTimer = null;
            }
            catch (Exception)
            {
                // ignored
            }
        }


        private object _movingToAnotherPageLock = new object();

        private bool _isFocusing;
        private bool _movingToAnotherPage;
        private bool _disposed;
        /// <summary>
        /// Idempotent through _disposed. HideBackButton is restored so later pages show the back
        /// button again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RotatingIndexScreen.PropertyChanged -= ChangingScreenAsync;
                    RotatingIndexScreen.StopTimer();
                    
                    StopTimer();

                    ScopedGUIService.HideBackButton = false;
                    HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected async Task OnMouseUp(MouseEventArgs arg)
        {
            // Button 2 is the secondary (right) mouse button. It toggles the cursor between "none"
            // and "auto".
            if (arg.Button == 2)
            {
                GUIService.Cursor = GUIService.Cursor.Equals("none") ? "auto" : "none";
                Logger.LogInformation("Right click on atl. New cursor property : {Cursor}", GUIService.Cursor);
                await InvokeAsync(StateHasChanged);
            }
        }

        protected async Task InitCycle()
        {
            try
            {
                Logger.LogInformation("Index : InitCycle starting");

                IsLoading = true;
                await InvokeAsync(StateHasChanged);

                try
                {
                    // Basket cleanup and the telemetry resume share one try. A failure in either
                    // is logged and the rest of InitCycle still runs.
                    CleanUpBasket();
                    await TelemetryClient.Resume();
                }
                catch (Exception exception)
                {
                    Logger.LogError(exception, "Error in InitCycle");
                }

                // Uses the previous customer's Context.CurrentTransaction and sets carry-over
                // fields on Context, so it is ordered before Context.Reset.
                await CleanUpStatisticsService();

                Context.Reset();

                await CleanUpPaymentService();

                await ServicesChecker.IsAllServicesAvailable();

                if (ServicesChecker.AreServicesAvailable)
                {
                    Logger.LogInformation("Index : InitCycle ending");
                    IsLoading = false;
                }
                else
                {
                    IsLoading = true;
                    GoToUnavailable();
                }

                await InvokeAsync(StateHasChanged);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error in InitCycle");
                GoToUnavailable();
            }
            finally
            {
                IsLoading = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        private void CleanUpBasket()
        {
            try
            {
                FidelityService.UserFidelityLoaded = false;
                ScopedGUIService.CurrentStep = 0;
                Basket.PhoneNumber = null;
                Basket.EndCycleNotif = null;
                Basket.PromoCode = null;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in InitCycle");
            }
        }

        private async Task CleanUpStatisticsService()
        {
            try
            {
                // An unfinished sale is recorded as Timeout at the current time.
                if (Context.CurrentTransaction != null)
                {
                    Logger.LogInformation($"PreviousTransactionId: {Context.PreviousTransactionId}");
                    Context.CurrentTransaction.Status = ExitStatus.Timeout;
                    Context.CurrentTransaction.DateTime = DateTime.Now;

                    var transactionId = await StatisticsClient.AddTransaction(Context.CurrentTransaction);
                    Logger.LogInformation("Saved current transaction as timeout");

                    // Example: PayedPrice 3.50 and TotalPrice 5.00 set AlreadyInsertedAmount to
                    // 3.50 and PreviousTransactionId to the saved id. PayedPrice 2 with TotalPrice
                    // 0 sets only AlreadyInsertedAmount.
                    if (Context.CurrentTransaction.PayedPrice > 0)
                    {
                        Context.AlreadyInsertedAmount = Context.CurrentTransaction.PayedPrice;
                    }

                    if (Context.CurrentTransaction.TotalPrice > 0 && Context.CurrentTransaction.PayedPrice > 0)
                    {
                        Context.PreviousTransactionId = transactionId;
                        Context.IsBackupPreviousTransactionIdSuccess = false;
                    }

                    // Cleared only after a successful save. If AddTransaction throws, the
                    // transaction stays set and the save is tried again on the next
                    // initialization.
                    Context.CurrentTransaction = null;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to save timeout statistics");
            }
        }

        private async Task CleanUpPaymentService()
        {
            try
            {
                Context.PaymentStatus = await PaymentClient.GetStatus();

                // Only None and Closed count as idle. Any other status closes the session and
                // re-reads the status. A failed close is logged but not retried.
                var waitedStatus = new[] { EPaymentStatus.None, EPaymentStatus.Closed };
                if (!Context.PaymentStatus.In(waitedStatus))
                {
                    Logger.LogInformation("Invalid payment status {Status}, should be {Waited}. Trying to close current session", Context.PaymentStatus, waitedStatus);

                    var closed = await PaymentClient.CloseSession();
                    if (!closed)
                    {
                        Logger.LogCritical("Unable to close current session !");
                    }

                    Context.PaymentStatus = await PaymentClient.GetStatus();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error while handling payment in index");
            }
        }

        /// <summary>
        /// Used only for debug : simulate user tap when press key Control
        /// </summary>
        protected async Task KeyDown(KeyboardEventArgs e)
        {
            if (e.Key.Equals("Control"))
            {
                var types = new[] { EPaymentType.Coin, EPaymentType.Bill };
                Logger.LogInformation("{Key} key pressed : payment by {Type}", e.Key, types);
                // Cash (coins and bills) becomes the only payment type before the simulated tap.
                // The tap goes through the same semaphore as a real one.
                Basket.PaymentTypes.Clear();
                Basket.PaymentTypes.AddRange(types);
                await OnTouch();
            }
            else
            {
                Logger.LogDebug("Key : {Key}", e.Key);
            }
        }
    }
}
