using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using draveza.model;
using draveza.model.configuration;
using draveza.model.configuration.Machines;
using draveza.model.configuration.ui;
using draveza.model.Payment;
using draveza.service.client;
using draveza.service.client.receipt;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Models.Order;
using ServiceUI.Services;
using ServiceUI.Services.Clients;
using ServiceUI.Services.GUI;

namespace ServiceUI.Components
{
    /// <summary>
    /// Provide base functionnalities for the page in charge of launching the machine.
    /// </summary>
    /// <remarks>
    /// Launch is done when the door is closed.
    /// Payment is handled by this page.
    /// The receipt is created by this page.
    /// </remarks>
    public class EndBase : ServiceUIComponentBase, IDisposable
    {
        private readonly CancellationTokenSource ct = new CancellationTokenSource();
        private readonly object _lock = new object();

        protected bool? activationError;

        /// <summary>
        /// Whether the user is Technician
        /// </summary>
        [Parameter]
        public bool? IsTechnicianCycle { get; set; }

        /// <summary>
        /// Whether the user is a CleanCycle
        /// </summary>
        [Parameter]
        public bool? IsCleanCycle { get; set; }

        /// <summary>
        /// State of the machine door
        /// </summary>
        protected DoorState doorState;
        [Inject]
        private IOptions<SystemSettings> SettingsOptions { get; set; }

        [Inject]
        private IPaymentClient PaymentClient { get; set; }

        [Inject]
        private IHardwareClient HardwareClient { get; set; }

        [Inject]
        private IStatisticsClient StatisticsClient { get; set; }

        [Inject]
        private IReceiptClient ReceiptClient { get; set; }

        [Inject]
        private ILogger<EndBase> Logger { get; set; }

        [Inject]
        private IHardwareChecker HardwareChecker { get; set; }

        [Inject]
        protected CurrentTechCleaningCycleParser CurrentTechCleaningCycleParser { get; set; }

        [Inject]
        private HardwareOperationManager HardwareOperationManager { get; set; }

        [Inject]
        protected HardwareCheckerIntervalController HardwareCheckerIntervalController { get; set; }

        [Inject]
        private IScopedGuiService ScopedGUIService { get; set; }

        private System.Timers.Timer _checkDoorTimer;

        private bool _disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls no-ops. Disposing the timer ends any further
            // launch retries.
            if (!_disposed)
            {
                if (disposing)
                {
                    ct?.Dispose();
                    _checkDoorTimer?.Dispose();
                }

                _disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        private void ParseParams()
        {
            var uri = new Uri(Navigation.Uri);
            var queryParams = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(uri.Query);
            // parse isTechnicianCycle
            if (queryParams.TryGetValue(Consts.IsTechnicianCycleParam, out var val1))
            {
                // A key that is present with a value other than true or false (case-insensitive)
                // resets the flag to null, which is treated as false.
                IsTechnicianCycle = bool.TryParse(val1, out var result) ? result : null;
            }

            // parse isCleanCycle
            if (queryParams.TryGetValue(Consts.IsCleanCycleParam, out var val2))
            {
                IsCleanCycle = bool.TryParse(val2, out var result) ? result : null;
            }

            // If either flag is true, a lock entry is recorded for this machine and the back
            // button is hidden. Otherwise only this machine's CleanCycle entry is removed, so a
            // TechnicianCycle entry stays.
            if ((IsTechnicianCycle.HasValue && IsTechnicianCycle.Value) || (IsCleanCycle.HasValue && IsCleanCycle.Value))
            {
                this.LockCleanCycle();
                this.ScopedGUIService.HideBackButton = true;
            }

            if ((IsCleanCycle.HasValue && IsCleanCycle.Value)
                || (IsTechnicianCycle.HasValue && IsTechnicianCycle.Value))
            {
                ;
            }
            else
            {
                this.ReleaseCleanCycle();
            }
        }

        private void LockCleanCycle()
        {
            try
            {
                var parserData = this.CurrentTechCleaningCycleParser.Data;
                if (parserData.CurrentTechCleaningCycles == null)
                {
                    parserData.CurrentTechCleaningCycles = new List<CurrentTechCleaningCycleModel>();
                }

                // When both flags are true, the entry is a TechnicianCycle.
                TechCleaningCycleEnum type =
                    (!this.IsTechnicianCycle.HasValue || !this.IsTechnicianCycle.Value)
                        ? TechCleaningCycleEnum.CleanCycle
                        : TechCleaningCycleEnum.TechnicianCycle;

                // At most one entry exists per type and machine; an existing one only has its time
                // refreshed.
                CurrentTechCleaningCycleModel model =
                    parserData.CurrentTechCleaningCycles.FirstOrDefault(x =>
                        x.Type == type && x.MachineId == this.Basket.Machine.Id);


                if (model == null)
                {
                    model = new CurrentTechCleaningCycleModel()
                    {
                        Time = DateTime.Now,
                        Type = type,
                        MachineId = this.Basket.Machine.Id,
                    };
                    parserData.CurrentTechCleaningCycles.Add(model);
                }
                else
                {
                    model.Time = DateTime.Now; // update time to now
                }

                // Errors here and in ReleaseCleanCycle are logged and swallowed so the page still
                // launches.
                this.CurrentTechCleaningCycleParser.Save();
            }
            catch (Exception e)
            {
                this.Logger.LogError(e, "LockCleanCycle Error: ");
            }
        }

        private void ReleaseCleanCycle()
        {
            try
            {
                var parserData = this.CurrentTechCleaningCycleParser.Data;

                if (parserData.CurrentTechCleaningCycles == null ||
                    parserData.CurrentTechCleaningCycles.Count == 0)
                {
                    return;
                }

                var model = parserData.CurrentTechCleaningCycles.FirstOrDefault(x =>
                    x.MachineId == this.Basket.Machine.Id &&
                    x.Type == TechCleaningCycleEnum.CleanCycle);
                if (model == null)
                {
                    return;
                }

                parserData.CurrentTechCleaningCycles.Remove(model);
                this.CurrentTechCleaningCycleParser.Save();
            }
            catch (Exception e)
            {
                this.Logger.LogError(e, "ReleaseCleanCycle Error: ");
            }
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                Logger.LogInformation("Begin end component");

                lock (_lock)
                {
                    IsLoading = true;
                }

               
                await CheckAndSetIntervalForRunningMachine();

                ParseParams();

                // Success is the default outcome; EndPaymentAsync lowers it to Corrected when the
                // full amount is refunded.
                Context.CurrentTransaction.Status = ExitStatus.Success;

                // Door state is read before the first render so the view can show it.
                await CheckDoorStateAsync();

                lock (_lock)
                {
                    IsLoading = false;
                }

                await InvokeAsync(StateHasChanged);


                // reserve washer for the duration of the program
                if (Basket.Machine.Type == MachineType.Washer)
                {
                    await ReserveMachineAsync();
                }

                // Created but not started here. LaunchCycleAsync starts it only while the washer
                // door stays open, and AutoReset makes it fire every EndingCheckDoorStateMs until
                // stopped.
                _checkDoorTimer = new System.Timers.Timer(SettingsOptions.Value.EndingCheckDoorStateMs) { AutoReset = true };
                // Removing before adding keeps exactly one handler attached.
                _checkDoorTimer.Elapsed -= OnTimerElapsed;
                _checkDoorTimer.Elapsed += OnTimerElapsed;


                Logger.LogInformation("Auto-launch machine");
                //launch cycle
                await LaunchCycleAsync();


            }
            catch (Exception e)
            {
                // Any initialisation failure sends the user to the unavailable page.
                Logger.LogError(e, "Error when initializing end component");
                this.GoToUnavailable();
            }
        }

        protected async Task LaunchCycleAsync()
        {
            try
            {
                // Each attempt stops the retry timer first. Only the door-open, still-reserved
                // branch restarts it, so any other outcome ends the retries.
                _checkDoorTimer.Stop();
                await InvokeAsync(StateHasChanged);

                var selectedMachineId = Basket.Machine.Id;
                // Refreshed before the machine list is read, so the reservation checked below is
                // current.
                await HardwareChecker.CheckHardwareAsync(selectedMachineId, true);
                var machines = await HardwareChecker.GetMachinesAsync();
                var machine = machines.FirstOrDefault(m => Basket.Machine != null && m.Id.Equals(Basket.Machine.Id));

                Logger.LogDebug("Trying to launch machine");

                await CheckDoorStateAsync();

                bool activateMachine = true;
                if (doorState == DoorState.Open)
                {
                    Logger.LogInformation("Machine says that door is open, aborting and display message");
                    await HardwareChecker.UpdateReservationsAsync();

                    // With the door open, a lapsed reservation abandons the launch but still runs
                    // the payment step with no activation, so the full amount can be refunded. Any
                    // other case retries on the next timer tick, including a machine not found or
                    // one with no reservation.
                    if (machine?.Reservation != null && !machine.Reservation.IsReserved)
                    {
                        Logger.LogInformation("Machine {Id} reservation ended, cancelling launch", machine.Id);
                        activateMachine = false;
                    }
                    else
                    {
                        Logger.LogInformation("machine IsReserved");
                        _checkDoorTimer.Start(); // try again later
                        await InvokeAsync(StateHasChanged);
                        return;
                    }
                }

                // launch washer/dryer
                bool isActivated = false;
                if (activateMachine)
                {
                    isActivated = await ActivateMachineAsync();
                    // Null until an attempt is made. True sends the page to unavailable after the
                    // end delay.
                    activationError = !isActivated;
                    if (isActivated && Basket.Machine.Type == MachineType.Washer)
                    {
                        Logger.LogInformation($"Activated {isActivated} and try to out of nonoperation for washer");
                        await HardwareOperationManager.OutOperationWasherAfterSuccessActivation(Basket.Machine);
                    }

                    // A washer that failed to start gives back the reservation taken in
                    // OnInitializedAsync.
                    if (!isActivated && Basket.Machine.Type == MachineType.Washer)
                    {
                        await HardwareChecker.UnReserveAsync(Basket.Machine.Id);
                    }
                }

                // payment if not in maintenance
                if (!IsTechnicianCycle.HasValue || !IsTechnicianCycle.Value)
                {
                    if (!IsCleanCycle.HasValue || !IsCleanCycle.Value)
                    {
                        // False means the session close failed and the page has already gone to
                        // unavailable.
                        if (!await EndPaymentAsync(isActivated))
                        {
                            return;
                        }
                    }
                }

                // A lapsed reservation is not counted as an activation error, so this path goes on
                // to the next step rather than to the unavailable page.
                if (!activateMachine)
                {
                    activationError = false;
                }

                await InvokeAsync(StateHasChanged);

                // EndDelay is in seconds, so a value of 5 gives a 5000 ms wait. The delay starts
                // here, so both outcomes wait the same time before the hardware refresh and
                // navigation.
                var delayTask = Task.Delay(SettingsOptions.Value.EndDelay * 1000);

                if (activationError != true)
                {
                    //Wait delay before redirecting
                    await delayTask;
                    await HardwareChecker.CheckHardwareAsync(selectedMachineId, true);

                    Logger.LogInformation("End of end component");
                    await NavigateToNextStep("Next");
                }
                else
                {
                    await delayTask;
                    await HardwareChecker.CheckHardwareAsync(selectedMachineId, true);

                    Logger.LogInformation("End of end component (activation error, going to unavailable)");
                    GoToUnavailable();
                }
            }
            catch (OperationCanceledException)
            {
                Logger.LogInformation("Operation was canceled.");
            }
            catch (ObjectDisposedException ex)
            {
                Logger.LogError(ex, "CancellationTokenSource was disposed too early.");
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to start cycle");
                this.GoToUnavailable();
            }
        }

        private async Task ReserveMachineAsync()
        {
            var machines = await HardwareChecker.GetMachinesAsync();
            var machine = machines.FirstOrDefault(m => m.Id.Equals(Basket.Machine.Id));
            if (machine != null)
            {
                machine.Reservation.ReservationTakenDateTime = DateTime.Now;
                // Program duration is taken as minutes: a duration of 45 reserved at 10:00 ends at
                // 10:45.
                machine.Reservation.ReservationEndDateTime = DateTime.Now.AddMinutes(Basket.Program.Duration);
                machine.Reservation.IsReserved = true;
                Logger.LogInformation("Reserving machine {Id} until {EndDate}", machine.Id, machine.Reservation.ReservationEndDateTime);
            }
        }

        private async Task SaveStatisticsAsync()
        {
            Logger.LogInformation("Beginning to save current cycle into statistics");


            if (Context.CurrentTransaction == null)
            {
                Logger.LogCritical("Current transaction is null ! : maybe cycle already launched ?");
                return;
            }

            Context.CurrentTransaction.DateTime = DateTime.Now;

            // The transaction is stamped before being sent, and the returned id is stored for the
            // receipt step.
            var transactionId = await StatisticsClient.AddTransaction(Context.CurrentTransaction);
            if (Context.CurrentTransaction == null)
            {
                return;
            }

            Context.CurrentTransaction.TransactionId = transactionId;
            Logger.LogInformation("End save current cycle to statistics");
        }

        /// <summary>
        /// Method to print a receipt
        /// </summary>
        /// <returns>The result of the print</returns>
        private async Task<bool> OutputReceiptAsync()
        {
            if (Context.CurrentTransaction == null)
            {
                return false;
            }

            Logger.LogInformation("Output receipt for stat {Id}. Reclaimed={Reclaimed}, method={Method}, email={Email}", Context.CurrentTransaction.TransactionId, Context.CurrentTransaction.ReceiptReclaimed, Context.CurrentTransaction.ReceiptType, Basket.ReceiptEmail);

            bool success = true;
            // Without a transaction id no receipt is requested, and the result still counts as
            // success. Only a reclaimed receipt is sent with its type and email; otherwise the
            // type "None" is passed.
            if (!string.IsNullOrWhiteSpace(Context.CurrentTransaction.TransactionId))
            {
                if (Context.CurrentTransaction.ReceiptReclaimed)
                {
                    success = await ReceiptClient.OutputReceiptAsync(Context.CurrentTransaction.TransactionId, Context.CurrentTransaction.ReceiptType, Basket.ReceiptEmail);
                }
                else
                {
                    success = await ReceiptClient.OutputReceiptAsync(Context.CurrentTransaction.TransactionId, "None");
                }
            }

            return success;
        }

        /// <summary>
        /// Method to start the cycle
        /// </summary>
        private async Task<bool> ActivateMachineAsync()
        {
            bool isActivated = false;
            try
            {
                Logger.LogInformation("Begin ActivateMachineAsync");
                HardwareOperationManager.BeginAllowMachineOperation(Basket.Machine);
                Logger.LogInformation("Trying to activate machine");

                if (Basket.Machine.Type == MachineType.Dryer)
                {
                    // The last addon's Name must parse as an integer. A non-numeric name or an
                    // empty addon list throws, which is caught below and reported as a failed
                    // activation.
                    int addon = int.Parse(Basket.Addons.Last().Name);
                    isActivated = await HardwareClient.ActivateDryer(Basket.Machine.Id, Basket.Program.Id, addon);
                    Logger.LogInformation($"Dryer activation status = {isActivated}");
                }
                else
                {
                    isActivated = await HardwareClient.ActivateWasher(Basket.Machine.Id, Basket.Program.Id);
                    Logger.LogInformation($"Washer activation status = {isActivated}");
                }
                
                return isActivated;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unable to activate machine");
                return false;
            }
            finally
            {
                // Begin and End are always paired, even when activation throws. A failure to end
                // is only logged, so the activation result is still returned.
                try
                {
                    Logger.LogInformation("End AllowMachineOperation");
                    HardwareOperationManager.EndAllowMachineOperation(Basket.Machine);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Unable to end step of machine activation.");
                }
            }
        }

        private async Task ClearMessageOnScreen()
        {
            try
            {
                bool ended = false;
                int maxTryCount = 5;
                int retryCount = 0;
                // The test retryCount++ < 5 allows calls at counts 0 to 4, so there are at most 5
                // attempts, stopping at the first true.
                while (!ended && retryCount++ < maxTryCount)
                {
                    ended = await HardwareOperationManager.SetClearMessage(Basket.Machine);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "SetClearMessage() error: ");
            }
        }

        /// <summary>
        /// Method to confirm payment
        /// </summary>
        /// <returns>The result of the payment operation</returns>
        private async Task<bool> EndPaymentAsync(bool isActivated)
        {
            Logger.LogInformation("Begin EndPaymentAsync");

            // operation if payment is not free
            if (!Context.TypesUsed.Contains(EPaymentType.Free))
            {
                Logger.LogInformation("isFree false");

                // cancel if payment can be refunded
                if (await PaymentClient.CanRefund())
                {
                    Logger.LogInformation("canRefund");
                    if (isActivated)
                    {
                        Logger.LogInformation("Refund 0 because machine successfully activated");

                        if (!await PaymentClient.RefundSession(0))
                        {
                            Logger.LogError("Unable to refund session for payment for activate machine with payment type " + string.Join(',', Basket.PaymentTypes));
                        }

                        activationError = false;
                    }
                    else
                    {
                        Logger.LogInformation($"Refund full amount of {Basket.Amount} because machine cannot be activated");
                        if (!await PaymentClient.RefundSession(Basket.Amount))
                        {
                            Logger.LogError("Unable to refund session for payment for activate machine with payment type " + string.Join(',', Basket.PaymentTypes));
                        }
                        // Corrected replaces the Success status set at initialisation and is
                        // written by the statistics save below.
                        Context.CurrentTransaction.Status = ExitStatus.Corrected;
                    }
                }

                // close payment session
                if (!await PaymentClient.CloseSession())
                {
                    Logger.LogError("Unable to close session for payment for activate machine with payment type " + string.Join(',', Basket.PaymentTypes));
                    GoToUnavailable();
                    return false;
                }
            }

            Logger.LogInformation("Begin SaveStatisticsAsync");
            await SaveStatisticsAsync();
            Logger.LogInformation("Begin OutputReceiptAsync");
            await OutputReceiptAsync();

            Context.PaymentStatus = await PaymentClient.GetStatus();
            Logger.LogInformation("Begin Clear context");
            // Cleared only after statistics and receipt, because both read the current
            // transaction. Later calls to either find null and do nothing.
            Context.CurrentTransaction = null;
            Context.AlreadyInsertedAmount = 0;
            Context.TypesUsed.Clear();

            Logger.LogInformation("End of end payment. Current payment status : {Status}", Context.PaymentStatus);
            return true;
        }

        /// <summary>
        /// LaunchCycleAsync catches every exception itself, so none escapes this async void handler
        /// onto the timer thread.
        /// </summary>
        private async void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            //try until the door closed
            await LaunchCycleAsync();
        }

        /// <summary>
        /// Only washers report a door. Dryers are always taken as closed, so they never enter the
        /// open-door retry loop.
        /// </summary>
        private async Task CheckDoorStateAsync()
        {
            if (Basket.Machine.Type == MachineType.Washer)
            {
                var machineInfo = await HardwareClient.GetMachineInfos(Basket.Machine.Id);
                doorState = machineInfo.DoorState;
            }
            else
            {
                doorState = DoorState.Closed;
            }
        }

        private async Task CheckAndSetIntervalForRunningMachine()
        {
            Logger.LogInformation("Set tracking only running machines");

            // Idle machines are untracked first. Then one full hardware check runs before the
            // check interval is set and the checker timer is restarted.
            await this.HardwareCheckerIntervalController.NotTrackingForAllIdleMachines();

            await HardwareChecker.CheckHardwareAsync();
            HardwareChecker.CheckInterval = 0;
            await HardwareChecker.StopTimerAsync();
            await HardwareChecker.StartTimerAsync();
        }
    }
}
