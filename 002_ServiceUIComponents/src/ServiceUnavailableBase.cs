using draveza.model;
using draveza.model.Payment;
using draveza.model.configuration.ui;
using draveza.service.client;
using Draveza.Configurator;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Clients.Abstractions;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// Out-of-order page. On first render it records any current sale as crashed and closes a
    /// payment session left open. It then polls hardware and services in the background until all
    /// are usable, and returns to the start page.
    /// </summary>
    public class ServiceUnavailableBase :  ServiceUIComponentBase, IDisposable
    {
        private TaskCompletionSource<bool> _signal;
        private bool _disposed;

        [Inject] private IStatisticsClient StatisticsClient { get; set; }
        [Inject] private IServicesChecker ServicesChecker { get; set; }
        [Inject] private IOptions<SystemSettings> SystemSettings { get; set; }
        [Inject] private ILogger<ServiceUnavailableBase> Logger { get; set; }
        [Inject] private IPaymentClient PaymentClient { get; set; }
        [Inject] private ITelemetryClient TelemetryClient { get; set; }
        [Inject] private IIsAliveService IsAliveService { get; set; }
        [Inject] private IHardwareChecker HardwareChecker { get; set; }
        [Inject] private HardwareCheckerIntervalController HardwareCheckerIntervalController { get; set; }
        [Inject] private IUiServiceCore DravezaServiceCore { get; set; }
        [Inject] protected IOptions<UiConfiguration> UiCOnfiguration { get; set; }
        private async Task<bool> CheckHardwareAnyMachineIsNotInError()
        {
            bool ok;
            try
            {
                await HardwareCheckerIntervalController.SetAllMachineToCheckList();
                // Removing before adding keeps exactly one subscription when the recovery loop
                // repeats this check.
                HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;
                HardwareChecker.OnMachineHardwareChecked += HardwareChecker_OnMachineHardwareChecked;
                // A fresh signal for each check. It completes when the full check ends or as soon
                // as any machine reports no error, whichever comes first. Asynchronous
                // continuations keep the awaiting code off the thread that raises the event.
                _signal = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

                _ = Task.Run(async () =>
                {
                    try
                    {
                        await  HardwareChecker.CheckHardwareAsync(true);
                        Logger.LogDebug("Check hardware finished");
                        _signal?.TrySetResult(true);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex, "Error while checking hardware");
                    }
                });
                // Each check is capped at 7 seconds. A timeout counts as no machine available, and
                // the caller loops again.
                var waitedOrTimeout = await Task.WhenAny(
                    _signal.Task,
                    Task.Delay(7000)   //Wait 7 seconds
                );

                if (waitedOrTimeout == _signal.Task)
                {
                    var machines = await HardwareChecker.GetMachinesAsync();

                    // A machine counts only if it is neither in error nor disabled; a null list or
                    // no match gives false.
                    var machinesNotError = machines?.Where(m => m.IsInError == false && m.IsDisabled == false);

                    if (machinesNotError != null && machinesNotError.Any() == true)
                    {
                        Logger.LogInformation("one machine or more ok");
                        ok = true;
                    }
                    else
                    {
                        Logger.LogInformation("No machine ok");
                        ok = false;
                    }
                    return ok;
                }
                else
                {
                    Logger.LogInformation("Time out in check hardware");
                    _signal?.TrySetResult(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error while checking hardware");
            }
            finally
            {
                // Always unsubscribed here, so events raised after this method returns are not
                // handled.
                HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;
            }
            return false;
        }

        private void HardwareChecker_OnMachineHardwareChecked(object sender, MachineUI machine, HardwareInfo hardwareInfo)
        {
            if (machine.IsInError == false)
            {
                Logger.LogInformation("Machine {Id} is ok", machine.Id);
                _signal?.TrySetResult(true);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs once per page instance. Later renders skip the base behaviour as well,
            // including NotifyInit, because base is not called.
            if (firstRender == false)
            {
                return;
            }

            Logger.LogInformation("Begin ServiceUnavailable");
            try
            {
                if (Context.CurrentTransaction != null)
                {
                    Context.CurrentTransaction.DateTime = System.DateTime.Now;
                    Context.CurrentTransaction.Status = ExitStatus.Crash;
                    // Money already paid in the crashed sale is carried into AlreadyInsertedAmount
                    // so it is kept for later. Zero or negative amounts are not added.
                    if(Context.CurrentTransaction.PayedPrice>0)
                    {
                        Context.AlreadyInsertedAmount += Context.CurrentTransaction.PayedPrice;
                    }
                    var transactionId = await StatisticsClient.AddTransaction(Context.CurrentTransaction);
                    Logger.LogInformation("Saving current cycle as crashed");
                    Context.PreviousTransactionId = transactionId;
                    // Cleared so the saved id is marked as not yet backed up.
                    Context.IsBackupPreviousTransactionIdSuccess = false;
                    // Cleared only after AddTransaction returns. If that call throws, the outer
                    // catch can still log the transaction.
                    Context.CurrentTransaction = null;
                    Context.TypesUsed.Clear();
                    try
                    {
                        // None and Closed are the accepted states. Any other status
                        // triggers a close attempt, and the status is read again whatever that
                        // attempt returns.
                        List<EPaymentStatus> waitedPaymentStatus = new List<EPaymentStatus> { EPaymentStatus.None, EPaymentStatus.Closed };
                        Context.PaymentStatus = await PaymentClient.GetStatus();
                        if (Context.PaymentStatus.In(waitedPaymentStatus.ToArray()) == false)
                        {
                            Logger.LogInformation("Invalid payment status {Status}, should be {Waited}. Trying to close current session", Context.PaymentStatus, waitedPaymentStatus);
                            if(await PaymentClient.CloseSession() == false)
                            {
                                Logger.LogCritical("Unable to close current session !");
                            }
                            Context.PaymentStatus = await PaymentClient.GetStatus();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex, "Error while handling payment in unavailable");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unable to upload latest transaction that has crashed to statistics.");
                if (Context.CurrentTransaction != null)
                {
                    Logger.LogDebug("Transaction details: " + JsonConvert.SerializeObject(Context.CurrentTransaction));
                }
            }
            try
            {
                // Not awaited, so the render finishes while recovery polls in the background. This
                // catch covers only starting the task, not errors inside it.
                Task.Run(CheckToRecover);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error while checking to recover");
            }
        }

        private async Task CheckToRecover()
        {
            bool available = false;
            // Repeats until hardware, all services and payment report available; each check runs
            // only if the previous one passed.
            do
            {
                try
                {
                    await TelemetryClient.Resume();
                    try
                    {
                        available = await CheckHardwareAnyMachineIsNotInError();
                    }
                    catch(Exception ex)
                    {
                        Logger.LogError(ex, "Error while handling payment in unavailable");
                    }

                    if (available)
                    {
                        Logger.LogInformation("Begin to check all services");
                        available = await ServicesChecker.IsAllServicesAvailable();
                        if (available)
                        {
                            Logger.LogInformation("All services connected");
                        }
                    }
                    if (available)
                    {
                        available = await PaymentClient.IsAvailable();
                        if (available == false)
                        {
                            Logger.LogCritical("Payment service not available");
                            DravezaServiceCore.SetStatus(Draveza.Protos.CustomTypes.EServiceStatus.OperationalWithIssues);
                            // A payment failure waits UnavailableCheck seconds before the next
                            // round, so 30 gives a 30 s pause, as every other failure does below.
                            await Task.Delay(SystemSettings.Value.UnavailableCheck*1000);
                            continue; //Retry later
                        }
                        // Set back to Operational only once payment is reachable again.
                        DravezaServiceCore.SetStatus(Draveza.Protos.CustomTypes.EServiceStatus.Operational);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Unable to check all services status");
                    available = false;
                }
                if (available == false)
                {
                    await Task.Delay(SystemSettings.Value.UnavailableCheck * 1000);
                }
            } while (available == false);
            Logger.LogInformation("All services are up, going back to ATL");
            Navigation.NavigateTo("/");
        }

        /// <summary>
        /// Unhooks the hardware event so the checker no longer calls into this page; later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
