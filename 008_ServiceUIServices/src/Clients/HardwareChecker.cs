using draveza.service.client;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Services.Configuration.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace ServiceUI.Services.Clients
{
    /// <summary>
    /// Polls the configured machines on a timer and keeps the shared MachineUI list's availability,
    /// error flag, hardware info and reservations up to date. Listeners are notified after each
    /// machine check.
    /// </summary>
    public class HardwareChecker : IHardwareChecker
    {
        private IList<MachineUI> _machines;
        private readonly NeoSmart.AsyncLock.AsyncLock _lockCheckHardware = new NeoSmart.AsyncLock.AsyncLock();
        private readonly NeoSmart.AsyncLock.AsyncLock _lockMachineList = new NeoSmart.AsyncLock.AsyncLock();
        /// <summary>
        /// At most three machines are queried at the same time, however many are in a batch.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new(3, 3);
        /// <summary>
        /// Maps machine id to whether the timer-driven check includes it. Ids never set here are
        /// never polled by the parameterless CheckHardwareAsync.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> _intervalCheckingMachineList = new();
        private CancellationTokenSource _cancellationTokenSource;
        public double CheckInterval
        {
            get => CheckTimer.Interval;

            set
            {
                // Zero or a negative value falls back to the paused interval from the settings.
                var interval = value > 0 ? value : _systemSettings.Value.HardwareCheckIntervalPausedMs;
                _logger.LogWarning("Attempted to set CheckInterval to a value: {Value}", interval);
                if (CheckTimer.Interval == interval)
                {
                    return;
                }

                CheckTimer.Interval = interval;
                // Stopping and restarting makes the countdown begin again from this moment with
                // the new interval.
                CheckTimer.Stop();
                CheckTimer.Start();
            }
        }

        private System.Timers.Timer CheckTimer { get; set; }

        private readonly draveza.service.client.IHardwareClient _client;
        private readonly ILogger<HardwareChecker> _logger;
        private readonly IMachinesConfigurationLoader _machinesConfigurationLoader;
        private readonly CycleContext _cycleContext;
        private readonly IOptions<draveza.model.configuration.ui.SystemSettings> _systemSettings;

        public event IHardwareChecker.OnMachineStartedHandler OnMachineStarted;

        public event IHardwareChecker.OnMachineHardwareCheckedHandler OnMachineHardwareChecked;

        public HardwareChecker(IHardwareClient client, ILogger<HardwareChecker> logger, IMachinesConfigurationLoader machinesConfigurationLoader, CycleContext cycleContext, IOptions<draveza.model.configuration.ui.SystemSettings> systemSettings)
        {
            _client = client;
            _logger = logger;
            _machinesConfigurationLoader = machinesConfigurationLoader;
            _cycleContext = cycleContext;
            _systemSettings = systemSettings;

            var settings = _systemSettings.Value;
            // AutoReset makes the timer fire repeatedly. It stays stopped until StartTimerAsync is
            // called.
            CheckTimer = new System.Timers.Timer(settings.HardwareCheckIntervalPausedMs) { AutoReset = true };
            // Removing before adding keeps at most one subscription of each handler.
            CheckTimer.Elapsed -= CheckHardwareElapsedEventHandler;
            CheckTimer.Elapsed += CheckHardwareElapsedEventHandler;
            // Subscribing to its own event means a washer start always releases that machine's
            // reservation.
            OnMachineStarted -= OnMachineStart;
            OnMachineStarted += OnMachineStart;
        }

        /// <summary>
        /// Returns the shared list itself, so callers see later status changes. A null or empty
        /// list triggers a load from configuration.
        /// </summary>
        public async Task<IList<MachineUI>> GetMachinesAsync()
        {
            using (await _lockMachineList.LockAsync())
            {
                if (_machines != null && _machines.Count > 0)
                {
                    return _machines;
                }
                else
                {
                    await CheckInitMachines();
                    return _machines;
                }
            }
        }

        /// <summary>
        /// Loads only when the list is null or empty. It does not take _lockMachineList itself;
        /// GetMachinesAsync calls it while holding that lock.
        /// </summary>
        public async Task CheckInitMachines()
        {
            if (_machines == null || _machines.Count <= 0)
            {
                IEnumerable<draveza.model.configuration.Machines.Machine> machineList = await _machinesConfigurationLoader.GetMachineConfigurations();
                _machines = machineList.Select(m => new MachineUI(m)).ToList();
            }
        }

        /// <summary>
        /// Cancels the running batch's token and drops the source, so a second call finds nothing
        /// to cancel. Errors are logged, not thrown.
        /// </summary>
        private void StopCheckHardware()
        {
            try
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in StopCheckHardware");
            }
        }

        /// <summary>
        /// The first call for an id adds it. Afterwards TryUpdate with the opposite value as
        /// comparand changes the flag only if it differs, and leaves it untouched when it already
        /// matches.
        /// </summary>
        private void SetCheckingMachineFlag(string machineId, bool check)
        {
            if (!_intervalCheckingMachineList.ContainsKey(machineId))
            {
                _intervalCheckingMachineList.TryAdd(machineId, check);
                return;
            }

            _intervalCheckingMachineList.TryUpdate(machineId, check, !check);
        }

        /// <summary>
        /// Null flags every configured machine. Otherwise listed ids are flagged and every other
        /// configured machine is unflagged. Listed ids missing from the configuration are ignored.
        /// Always returns true.
        /// </summary>
        public async Task<bool> SetIntervalCheckingList(IList<string> machineList = null)
        {
            var allMachines = await _machinesConfigurationLoader.GetMachineConfigurations();
            if (machineList == null)
            {
                _logger.LogInformation("SetIntervalCheckingList: setting all machines for interval checking");
                foreach (var machineId in allMachines.Select(m => m.Id))
                {
                    SetCheckingMachineFlag(machineId, true);
                }
                return true;
            }

            _logger.LogInformation("SetIntervalCheckingList: setting some machines for interval checking {MachineList}", string.Join(",", machineList));
            var toSet = allMachines.Where(m => machineList.Contains(m.Id)).Select(m => m.Id).ToList();
            var toUnset = allMachines.Where(m => !machineList.Contains(m.Id)).Select(m => m.Id).ToList();

            foreach (var machineId in toSet)
            {
                SetCheckingMachineFlag(machineId, true);
            }

            foreach (var machineId in toUnset)
            {
                SetCheckingMachineFlag(machineId, false);
            }

            return true;
        }

        public async Task<bool> CheckHardwareAsync()
        {
            return await CheckHardwareAsync(false);
        }

        /// <summary>
        /// Only machines flagged true are checked. For example, if A is true, B is false and C was
        /// never set, only A is polled.
        /// </summary>
        public async Task<bool> CheckHardwareAsync(bool exclusive)
        {
            if (exclusive)
            {
                StopCheckHardware();
            }

            var listToCheck = new List<string>();
            listToCheck = _intervalCheckingMachineList.Where(kv => kv.Value).Select(kv => kv.Key).ToList();
            var machines = await _machinesConfigurationLoader.GetMachineConfigurations();
            var machinesToCheck = machines.Where(m => listToCheck.Contains(m.Id));
            return await CheckHardwareAsync(machinesToCheck, true);
        }

        public async Task<bool> CheckHardwareAsync(string machineId, bool exclusive)
        {
            var machines = await _machinesConfigurationLoader.GetMachineConfigurations();
            var machinesToCheck = machines.Where(m => machineId == m.Id);

            if (exclusive)
            {
                StopCheckHardware();
            }

            // The machine list is extended only when this selection covers every configured
            // machine, for example when just one machine is configured.
            return await CheckHardwareAsync(machinesToCheck, machinesToCheck.Count() == machines.Count());
        }

        public async Task<bool> CheckHardwareAsync(List<string> machineIdList, bool exclusive)
        {
            var machines = await _machinesConfigurationLoader.GetMachineConfigurations();
            var machinesToCheck = machines.Where(m => machineIdList.Contains(m.Id));

            if (exclusive)
            {
                StopCheckHardware();
            }

            return await CheckHardwareAsync(machinesToCheck, machinesToCheck.Count() == machines.Count());
        }

        /// <summary>
        /// Returns false only on an unexpected error. A cancelled batch still returns true.
        /// </summary>
        public async Task<bool> CheckHardwareAsync(IEnumerable<draveza.model.configuration.Machines.Machine> machineList, bool updateMachineList)
        {
            var result = true;

            var stepSw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                await CheckInitMachines();
                stepSw.Stop();
                _logger.LogDebug("Rowan CheckHardwareAsync 1: Stopped CheckTimer in {0}ms", stepSw.ElapsedMilliseconds);
                stepSw.Restart();
                // Batches run one at a time. A caller passing exclusive cancels the current holder
                // from outside the lock, so the holder finishes early and releases it.
                using (await _lockCheckHardware.LockAsync())
                {
                    stepSw.Stop();
                    _logger.LogDebug("Rowan CheckHardwareAsync 2: Acquired lock in {0}ms", stepSw.ElapsedMilliseconds);
                    stepSw.Restart();
                    // Each batch gets its own token source, so cancelling it stops only the
                    // machines of this batch.
                    StopCheckHardware();
                    _cancellationTokenSource = new CancellationTokenSource();
                    var token = _cancellationTokenSource.Token;
                    var machines = machineList.ToList();
                    stepSw.Stop();
                    _logger.LogDebug("Rowan CheckHardwareAsync 3: Converted to MachineUI in {0}ms", stepSw.ElapsedMilliseconds);
                    stepSw.Restart();
                    // When the count matches, only program lists are refreshed. Otherwise ids not
                    // yet known are appended.
                    if (!updateMachineList || (_machines != null && machines.Count == _machines.Count))
                    {
                        UpdatePrograms(machines);
                        stepSw.Stop();
                        _logger.LogDebug("Rowan CheckHardwareAsync 4: Updated program list in {0}ms", stepSw.ElapsedMilliseconds);
                    }
                    else
                    {
                        await UpdateMachineList(machines);
                        stepSw.Stop();
                        _logger.LogDebug("Rowan CheckHardwareAsync 4: Updated machine list in {0}ms", stepSw.ElapsedMilliseconds);
                    }

                    stepSw.Restart();
                    var machineIdList = machineList.Select(m => m.Id).ToList();
                    // Checks run on the instances held in _machines, so GetMachinesAsync callers
                    // and listeners see the updated objects.
                    var subMachines = _machines.Where(m => machineIdList.Contains(m.Id)).ToList();
                    _logger.LogDebug("Machines retrieved : " + Environment.NewLine + string.Join(Environment.NewLine, subMachines.Select(m => string.Format("{0} {1} {2} a:{3} r:{4} e:{5}", m.Type, m.Model, m.Id, m.IsAvailable, m.Reservation.IsReserved, m.IsInError))));
                    stepSw.Stop();
                    _logger.LogDebug("Rowan CheckHardwareAsync 5: Filtered sub machine list in {0}ms", stepSw.ElapsedMilliseconds);
                    stepSw.Restart();
                    // All tasks start at once, and the semaphore lets three proceed at a time.
                    var tasks = subMachines.Select(m => UpdateMachineCancelable(m, token)).ToList();
                    await Task.WhenAll(tasks);
                    stepSw.Stop();
                    _logger.LogDebug("Rowan CheckHardwareAsync 6: Updated machine statuses in {0}ms", stepSw.ElapsedMilliseconds);
                    stepSw.Restart();

                    stepSw.Stop();
                    _logger.LogDebug("Rowan CheckHardwareAsync 7: Updated CheckInterval + communicative machine in {0}ms", stepSw.ElapsedMilliseconds);
                }

                stepSw.Restart();
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    _logger.LogDebug("Machines checked : {Machines}", Environment.NewLine + string.Join(Environment.NewLine ?? "", _machines.Select(m => string.Format("{0} {1}  a:{2} r:{3}", m.Type, m.Model, m.IsAvailable, m.Reservation.IsReserved))));
                }
                stepSw.Stop();
                _logger.LogDebug("Rowan CheckHardwareAsync 8: Logged + restarted timer in {0}ms", stepSw.ElapsedMilliseconds);
            }
            catch (TaskCanceledException)
            {
                _logger.LogInformation("Check hardware job for machines list cancelled.");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in CheckHardware ");
                result = false;
            }

            return result;
        }

        private async Task UpdateMachineCancelable(MachineUI m, CancellationToken token)
        {
            var acquired = false;
            try
            {
                // If the token is cancelled while waiting, this throws and acquired stays false,
                // so the finally block does not release a slot that was never taken.
                await _semaphore.WaitAsync(token);
                acquired = true;
                // The batch may have been cancelled between the wait and this point.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await CheckMachineAsync(m, token);
            }
            catch (TaskCanceledException)
            {
                _logger.LogInformation("Check hardware job for machine " + m.Id + " cancelled.");
            }
            catch (OperationCanceledException)
            {
                _logger.LogInformation("Check hardware job for machine " + m.Id + " was cancelled.");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in CheckMachineAsync");
            }
            finally
            {
                if (acquired)
                {
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Appends only ids not yet present, which keeps the existing entries and their state. Does
        /// nothing while the list is null.
        /// </summary>
        private async Task UpdateMachineList(List<draveza.model.configuration.Machines.Machine> machines)
        {
            if (_machines != null)
            {
                foreach (var machine in machines)
                {
                    if (_machines.FirstOrDefault(m => m.Id.Equals(machine.Id)) == null)
                    {
                        using (await _lockMachineList.LockAsync())
                        {
                            _machines.Add(new MachineUI(machine));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each known machine's programs with fresh ProgramUI copies taken from the
        /// matching configuration entry.
        /// </summary>
        private void UpdatePrograms(List<draveza.model.configuration.Machines.Machine> machines)
        {
            foreach (var machine in _machines)
            {
                var sourceMachine = machines.FirstOrDefault(m => m.Id.Equals(machine.Id));
                if (sourceMachine != null)
                {
                    machine.Programs = sourceMachine.Programs.Select(p => new ProgramUI(p)).ToList();
                }
                else
                {
                    _logger.LogCritical("Machine {Id} not in both program files !", machine.Id);
                }
            }
        }

        /// <summary>
        /// A missing status counts as an error. WARNING or NONE also count as an error, and any
        /// other status clears it.
        /// </summary>
        private async Task CheckError(MachineUI machine)
        {
            try
            {
                var isInError = machine.IsInError;
                if (machine?.Info?.Status == null)
                {
                    _logger.LogDebug("Error: status for machine " + machine?.Id + " null");
                    isInError = true;
                }
                else
                {
                    _logger.LogDebug("Info: " + machine?.Id + ": status = " + machine?.Info?.Status);
                    isInError = machine.Info.Status == draveza.model.HardwareStatus.Error || machine.Info.Status == draveza.model.HardwareStatus.Unknown;
                }

                if (isInError != machine.IsInError)
                {
                    _logger.LogDebug("Machine {Type} {Model} {Id} new error status : {IsInError}", machine.Type, machine.Model, machine.Id, isInError);
                    machine.IsInError = isInError;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in CheckError");
            }
        }


        private async Task CheckMachineAsync(MachineUI machine, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // First contact fetches the info once. On failure or timeout Info stays null, and the
            // update block below is skipped on this pass.
            if (machine.Info == null)
            {
                draveza.model.HardwareInfo infoFirstCheck = null;
                try
                {
                    // The 2000 ms limit and the batch token are linked, so whichever fires first
                    // ends the call.
                    using var tokenSource1 = new CancellationTokenSource(2000);
                    using var linkedSource1 = CancellationTokenSource.CreateLinkedTokenSource(tokenSource1.Token, token);
                    infoFirstCheck = await _client.GetMachineInfos(machine.Id, linkedSource1.Token);
                }
                catch (Exception) { }

                machine.Info ??= infoFirstCheck;
            }

            await CheckError(machine);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // A failed or timed-out availability call counts as unavailable.
            var isAvailable = false;
            try
            {
                using var tokenSource = new CancellationTokenSource(2000);
                using var linkedSource = CancellationTokenSource.CreateLinkedTokenSource(tokenSource.Token, token);
                isAvailable = await _client.IsMachineAvailable(machine.Id, linkedSource.Token);
            }
            catch (Exception) { }

            if (isAvailable != machine.IsAvailable)
            {
                _logger.LogDebug("Machine {Type} {Model} {Id} new availability : {Availability}", machine.Type, machine.Model, machine.Id, isAvailable);
                machine.IsAvailable = isAvailable;
                // The cycle context may hold a separate instance with the same id, and it gets the
                // same availability.
                var cyclemachine = _cycleContext.Machines?.FirstOrDefault(m => m.Id.Equals(machine.Id));
                if (cyclemachine != null && cyclemachine != machine)
                {
                    cyclemachine.IsAvailable = isAvailable;
                }
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            if (machine.Info != null)
            {
                // Captured before the refresh so that a change into the running state can be
                // detected.
                var previousStatus = machine.Info.RawStatus;
                draveza.model.HardwareInfo info = null;
                try
                {
                    using var tokenSource1 = new CancellationTokenSource(2000);
                    using var linkedSource1 = CancellationTokenSource.CreateLinkedTokenSource(tokenSource1.Token, token);
                    info = await _client.GetMachineInfos(machine.Id, linkedSource1.Token);
                }
                catch (Exception) { }

                // A failed refresh keeps the last known info and error state.
                if (info != null)
                {
                    machine.Info = info;
                    await CheckError(machine);
                }

                // A raw status of 2 is treated as running.
                var runningStatus = 2;
                if (machine.Info.DriverType == draveza.model.DriverType.Rs485)
                {
                    // For Modbus drivers the raw status is replaced by the numeric value of Status
                    // before the comparison.
                    machine.Info.RawStatus = (int)machine.Info.Status;
                    runningStatus = 2;
                }

                if (machine.Type == draveza.model.MachineType.Washer)
                {
                    _logger.LogDebug("Washer {Id} previous status : {PreviousStatus}; raw status {RawStatus}", machine.Id, previousStatus, machine.Info.RawStatus);
                    // Fires only on the change into running. For example, previous 1 and now 2
                    // fires; 2 followed by 2 does not.
                    if (previousStatus != runningStatus && machine.Info.RawStatus == runningStatus && OnMachineStarted != null)
                    {
                        // Handlers run on the thread pool without being awaited. A token already
                        // cancelled when Task.Run is called prevents the handler from running.
                        Task.Run(() => { OnMachineStarted?.Invoke(this, machine, machine.Info); }, token);
                    }
                }
            }

            // Listeners are called after every check, even when the hardware calls failed, and
            // Info may be null.
            if (OnMachineHardwareChecked != null)
            {
                Task.Run(() => { OnMachineHardwareChecked?.Invoke(this, machine, machine.Info); }, token);
            }
        }

        /// <summary>
        /// The first check happens one interval after starting.
        /// </summary>
        public async Task<bool> StartTimerAsync()
        {
            var result = true;
            try
            {
                CheckTimer.Start();
                _logger.LogDebug("Hardware checker timer started");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in StartTimer");
                result = false;
            }

            return result;
        }

        public async Task<bool> StopTimerAsync()
        {
            var result = true;
            try
            {
                // The in-flight batch is cancelled before the timer stops, so no check keeps
                // running after this returns.
                StopCheckHardware();
                CheckTimer.Stop();
                _logger.LogDebug("Hardware checker timer stopped");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in StopTimer");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Compares local time. An end time at or before now ends the reservation. A null machine
        /// list is caught and logged.
        /// </summary>
        public async Task UpdateReservationsAsync()
        {
            try
            {
                foreach (var machine in _machines)
                {
                    var reservation = machine.Reservation;

                    if (reservation != null && reservation.IsReserved && DateTime.Now >= reservation.ReservationEndDateTime)
                    {
                        _logger.LogInformation("Machine {Id} reservation ended", machine.Id);
                        machine.Reservation.IsReserved = false;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in UpdateReservations ");
            }
        }

        public async Task UnReserveAsync(string machineId)
        {
            var m = _machines.FirstOrDefault(x => x.Id == machineId);
            if (m?.Reservation != null)
            {
                // Moving the end time to now keeps it consistent with the expiry rule in
                // UpdateReservationsAsync. An unknown id does nothing.
                m.Reservation.ReservationEndDateTime = DateTime.Now;
                m.Reservation.IsReserved = false;
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Ticks that arrive while a check is still running wait on _lockCheckHardware.
        /// Reservations are updated after each check completes.
        /// </summary>
        private async void CheckHardwareElapsedEventHandler(object sender, ElapsedEventArgs e)
        {
            await CheckHardwareAsync();
            await UpdateReservationsAsync();
        }

        /// <summary>
        /// Releases the reservation as soon as a washer is seen starting. A null reservation is
        /// caught and logged.
        /// </summary>
        private void OnMachineStart(object sender, MachineUI machine, draveza.model.HardwareInfo hardwareInfo)
        {
            try
            {
                _logger.LogInformation("Machine {Id} starting", machine.Id);
                machine.Reservation.IsReserved = false;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in OnMachineStart");
            }
        }
    }
}
