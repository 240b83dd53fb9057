using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using draveza.model;
using draveza.service.client;
using Microsoft.Extensions.Logging;
using ServiceUI.Models.Configuration;
using ServiceUI.Services.Clients;

namespace ServiceUI.Services;

/// <summary>
/// Per-machine gate. The semaphore lets one switch run at a time for a machine. The token source
/// lets a newer request cancel the one in flight.
/// </summary>
class ChangeOperation
{
    public SemaphoreSlim SemaphoreSlim { get; } = new SemaphoreSlim(1, 1);
    public CancellationTokenSource? CancellationTokenSource { get; set; }
}

public class HardwareOperationManager
{
    private IHardwareChecker HardwareChecker;
    
    private IHardwareClient HardwareClient;
    
    private bool _registered = false;
    
    private ILogger<HardwareOperationManager> Logger;
    
    /// <summary>
    /// True means hardware-check events may take the machine out of operation.
    /// </summary>
    private ConcurrentDictionary<string, bool> _machineTrackingOperation = new ConcurrentDictionary<string, bool>();
    /// <summary>
    /// True while an allow for that machine is under way. It blocks switching that machine out of
    /// operation.
    /// </summary>
    private Dictionary<string, bool> _machineInProcessAllowOperationDict = new Dictionary<string, bool>();
    
    private Dictionary<string, ChangeOperation> _semaphoreSlimDict = new Dictionary<string, ChangeOperation>();

    public HardwareOperationManager(IHardwareChecker hardwareChecker,
    
        IHardwareClient hardwareClient,
        
        ILogger<HardwareOperationManager> logger
    )
    {
        HardwareChecker = hardwareChecker;
        HardwareClient = hardwareClient;
        Logger = logger;
    }
    
    /// <summary>
    /// Runs once. The first call, with either argument, sets the flag, and every later call returns
    /// true without doing anything.
    /// </summary>
    public async Task<bool> RegisterMachineUIStateChange(bool registered)
    {
        try
        {
            // The check outside the lock skips locking after registration. The check inside keeps
            // two first calls from both continuing.
            if (_registered)
            {
                return true;
            }
            lock (this)
            {
                if (_registered)
                {
                    return true;
                }
                _registered = true;
            }
            Logger.LogInformation("Try to set machine to Non-Operation mode");
            var machines = await HardwareChecker.GetMachinesAsync();
            foreach (MachineUI machine in machines)
            {
                // Handlers are removed before they are added, so a machine never gets the same
                // handler twice.
                machine.PropertyChanged -= Machine_OnMachineUIStateChanged;
                if (registered)
                {
                    Logger.LogInformation("Register to machine {MachineId} state change", machine.Id);
                    machine.PropertyChanged += Machine_OnMachineUIStateChanged;
                    // Registering gives each machine a fresh gate and turns its tracking on.
                    lock (_semaphoreSlimDict)
                    {
                        _semaphoreSlimDict[machine.Id] = new ChangeOperation();
                    }
                    RegisterMachineTrackingOperation(machine.Id, true);
                }
            }
            HardwareChecker.OnMachineHardwareChecked -= HardwareChecker_OnMachineHardwareChecked;
            if (registered)
            {
                HardwareChecker.OnMachineHardwareChecked += HardwareChecker_OnMachineHardwareChecked;
            }
            return true;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to begin cycle - before pause telemetry");
            return false;
        }
    }

    /// <summary>
    /// TryUpdate changes the value only when the stored value is the opposite, so setting the same
    /// value again does nothing.
    /// </summary>
    public void RegisterMachineTrackingOperation(string machineId, bool isTracking)
    {
        if (!_machineTrackingOperation.ContainsKey(machineId))
        {
            _machineTrackingOperation.TryAdd(machineId, isTracking);
        }
        else
        {
            _machineTrackingOperation.TryUpdate(machineId, isTracking, !isTracking);
        }
    }

    /// <summary>
    /// A machine counts as running when it is not available, or when it is a dryer with less than
    /// 80 seconds of available time left. For example, 79 counts as running and 80 does not. On any
    /// error the list is empty, so no machine counts as running.
    /// </summary>
    public async Task<List<string>> GetRunningMachines()
    {
        try
        {
            var checkingList = new List<string>();
            
            var machines = await HardwareChecker.GetMachinesAsync();
            foreach (MachineUI machine in machines)
            {
                if (!machine.IsMachineAvailable())
                {
                    checkingList.Add(machine.Id);
                    continue;
                }
                if (machine.Type == MachineType.Dryer)
                {
                    int remainingTimeInSecondsDryer = await HardwareClient.GetDryerAvailableRemainingTime(machine.Id);
                    if (remainingTimeInSecondsDryer < 80)
                    {
                        checkingList.Add(machine.Id);
                    }
                }
            }
            Logger.LogInformation("Running machines to check: " + string.Join(", ", checkingList));
            return checkingList;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in GetRunningMachines: ");
            return new List<string>();
        }
    }

    /// <summary>
    /// Tracking is turned on for running machines and off for all others. When the running check
    /// fails, every machine is turned off.
    /// </summary>
    public async Task AllowTrackingOperationOnlyRunningMachines()
    {
        var machines = await HardwareChecker.GetMachinesAsync();
        var checkingList = await GetRunningMachines();
        foreach (MachineUI machine in machines)
        {
            if (!checkingList.Contains(machine.Id))
            {
                RegisterMachineTrackingOperation(machine.Id, false);
                continue;
            }
            RegisterMachineTrackingOperation(machine.Id, true);

        }
        Logger.LogInformation("AllowTrackingOperationOnlyRunningMachines: {Count} machines are set to tracking : {TrackingList}", checkingList.Count, string.Join(",", checkingList));
        Logger.LogInformation("All machines operation tracking status: " + string.Join(",", _machineTrackingOperation.Select(kv => $"{kv.Key}:{kv.Value}")));
    }

    public async Task AllowTrackingOperationAllMachines()
    {
        var machines = await HardwareChecker.GetMachinesAsync();
        foreach (MachineUI machine in machines)
        {
            RegisterMachineTrackingOperation(machine.Id, true);

        }
        Logger.LogInformation("All machines operation tracking status: " + string.Join(",", _machineTrackingOperation.Select(kv => $"{kv.Key}:{kv.Value}")));
    }

    /// <summary>
    /// On each hardware check, only machines with tracking on are taken out of operation. Unknown
    /// ids are ignored.
    /// </summary>
    private async void HardwareChecker_OnMachineHardwareChecked(object? sender, MachineUI machine, HardwareInfo? hardwareInfo)
    {
        if (_machineTrackingOperation.ContainsKey(machine.Id))
        {
            bool isRegistered = _machineTrackingOperation[machine.Id];
            if (isRegistered)
            {
                try
                {
                    await OutOperationAvailableMachine(machine);
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Error when handling hardware check for machine {MachineId}", machine.Id);
                }
            }
        }
    }

    private async void Machine_OnMachineUIStateChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        
    }

    private async Task<bool> AllowAllMachinesOperation()
    {
        try
        {
            Logger.LogInformation("Try to set machine to Operation mode");
            var machines = await HardwareChecker.GetMachinesAsync();
            // Machines are switched in parallel. Calls for the same machine still queue on that
            // machine's gate.
            var tasks = machines.Select(machine => Task.Run(async () =>
            {
                await SetOperationMachine(machine, false);
            })).ToArray();
            await Task.WhenAll(tasks);
            return true;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to begin cycle - before pause telemetry");
            return false;
        }
    }

    /// <summary>
    /// A dryer is put back into operation only when it is available, not in error, and has under 80
    /// seconds left. For example, 60 is allowed and 80 stays as it is.
    /// </summary>
    public async Task<bool> AllowRunningDryerOperationAtFirstTime()
    {
        try
        {
            Logger.LogInformation("Try to set machine Dryer to Operation mode");
            var machines = await HardwareChecker.GetMachinesAsync();
            var tasks = machines.Where(m => m.Type == MachineType.Dryer).Select(machine => Task.Run(async () =>
            {
                
                bool available  = machine.IsMachineAvailable() && !machine.IsInError;
                
                int dryerMaxTime = 80;

                if (machine.Type == MachineType.Dryer)
                {
                    int remainingTimeInSecondsDryer = await HardwareClient.GetDryerAvailableRemainingTime(machine.Id);
                    Logger.LogInformation("Dryer {MachineId} remaining time {RemainingTime}", machine.Id,
                        remainingTimeInSecondsDryer);
                
                    available = available && remainingTimeInSecondsDryer < dryerMaxTime;

                }
                
                if (available)
                {
                    await SetOperationMachine(machine, false);
                }
            })).ToArray();
            await Task.WhenAll(tasks);
            return true;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to begin cycle - before pause telemetry");
            return false;
        }
    }

    public async Task<bool> OutOperationWasherAfterSuccessActivation(MachineUI machine)
    {
        try
        {
            Logger.LogInformation("Try to set machine to OutOperation mode");
            await SetOperationMachine(machine, true);
            return true;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to begin cycle - before pause telemetry");
            return false;
        }
    }

    public async Task<bool> OutOperationAllAvailableMachines()
    {
        try
        {
            Logger.LogInformation("Try to set machine to OutOperation mode");
            var machines = await HardwareChecker.GetMachinesAsync();
            var tasks = machines.Select(machine => Task.Run(async () =>
            {
                await OutOperationAvailableMachine(machine);
            })).ToArray();
            await Task.WhenAll(tasks);
            return true;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to begin cycle - before pause telemetry");
            return false;
        }
    }   public void BeginAllowMachineOperation(MachineUI machine)
    {
        // Begin and End bracket an allow. While the flag is true, the machine cannot be switched
        // out of operation.
        _machineInProcessAllowOperationDict[machine.Id] = true;
    }
    public void EndAllowMachineOperation(MachineUI machine)
    {
        _machineInProcessAllowOperationDict[machine.Id] = false;
    }
    
    public bool IsInProcessAllowMachineOperation(MachineUI machine)
    {
        return _machineInProcessAllowOperationDict.ContainsKey(machine.Id) && _machineInProcessAllowOperationDict[machine.Id];
    }
    public bool IsInProcessAllowAnyMachineOperation()
    {
        return _machineInProcessAllowOperationDict.Any(m => m.Value);
    }

    public async Task<bool> AllowSelectedMachineOperation(MachineUI machine)
    {
        try
        {
            Logger.LogInformation("Try to set machine to Operation mode id={MachineId} ", machine.Id);
            return await SetOperationMachine(machine, false);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to begin cycle - before pause telemetry");
            return false;
        }
    }
    
    public async Task<bool> AllowErrorMachinesOperation()
    {
        try
        {
            Logger.LogInformation("Try to set machine to Operation mode");
            var machines = await HardwareChecker.GetMachinesAsync();
            foreach (MachineUI machine in machines)
            {
                // Only machines that are both in error and marked not available are put back into
                // operation.
                if (machine.IsInError && !machine.IsAvailable)
                {
                    await SetOperationMachine(machine, false);
                }
            }
            return true;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to begin cycle - before pause telemetry");
            return false;
        }
    }

    /// <summary>
    /// nonOperation true takes the machine out of operation, and false puts it back. The method
    /// returns false when the switch is skipped.
    /// </summary>
    private async Task<bool> SetOperationMachine(MachineUI machine, bool nonOperation)
    {
        try
        {
            // Only switching out is blocked during an allow. Allowing always proceeds.
            if (IsInProcessAllowMachineOperation(machine) && nonOperation)
            {
                Logger.LogInformation("Machine {MachineId} is in process allow operation, skip set to non-operation", machine.Id);
                return false;
            }
            ChangeOperation changeOperation;
            lock (_semaphoreSlimDict)
            {
                if(!_semaphoreSlimDict.ContainsKey(machine.Id))
                {
                    _semaphoreSlimDict[machine.Id] = new ChangeOperation();
                }
                changeOperation = _semaphoreSlimDict[machine.Id];
            }

            try
            {
                // A request still waiting on the hardware is cancelled first, so the newest
                // request for a machine wins.
                changeOperation.CancellationTokenSource?.Cancel();
                changeOperation.CancellationTokenSource?.Dispose();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error when cancelling previous operation change for machine {MachineId}", machine.Id);
            }
            await changeOperation.SemaphoreSlim.WaitAsync();

            try
            {
                var cancellationTokenSource = new CancellationTokenSource();
                // The source is kept here so that a later call can cancel this request.
                changeOperation.CancellationTokenSource = cancellationTokenSource;
                bool result = await HardwareClient.SetMachineOutOfOperation(machine.Id, nonOperation, cancellationTokenSource.Token);
                if (!result)
                {
                    Logger.LogWarning("Unable to set machine {MachineId} to Operation mode {NonOperation}", machine.Id,
                        nonOperation);
                }

                cancellationTokenSource.Dispose();
                // Clearing the field leaves nothing for the next caller to cancel once this
                // request is done.
                changeOperation.CancellationTokenSource = null;
                return result;
            }
            catch (Exception e)
            {
            
                Logger.LogError(e, "Error when trying to set machine {MachineId} to Operation mode {NonOperation}", machine.Id,
                    nonOperation);
          
            }
            finally
            {
                changeOperation.SemaphoreSlim.Release();
            }

            return false;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when trying to set machine {MachineId} to Operation mode {NonOperation}", machine.Id, nonOperation);
            return false;
        }
    }

    /// <summary>
    /// The machine is taken out only when it is available and not in error. A dryer must also
    /// report exactly 80 seconds, unlike the under-80 rule used elsewhere. For example, 80 switches
    /// it out and 79 leaves it alone. The method returns true whether or not anything changed.
    /// </summary>
    public async Task<bool> OutOperationAvailableMachine(MachineUI machine)
    {
        bool available = machine.IsMachineAvailable() && !machine.IsInError;
                
        int dryerMaxTime = 80;

        if (machine.Type == MachineType.Dryer)
        {
            int remainingTimeInSecondsDryer = await HardwareClient.GetDryerAvailableRemainingTime(machine.Id);
            Logger.LogInformation("Dryer {MachineId} remaining time {RemainingTime}", machine.Id,
                remainingTimeInSecondsDryer);
                
            available = available && remainingTimeInSecondsDryer == dryerMaxTime;

        }
                
        if (available)
        {
            await SetOperationMachine(machine, true);
            // The pay message goes out only after the switch-out call.
            await SetPleasePayMessage(machine);
        }
        return true;
    }

    public async Task<bool> SetPleasePayMessage(MachineUI machine)
    {
        int maxTries = 3;
        bool sendMessage = false;
        int tryCount = 0;
        // The post-increment allows tries at counts 0, 1 and 2, which is three attempts. The loop
        // stops at the first success and returns false if all three fail.
        while (!sendMessage && tryCount++ < maxTries)
        {
            sendMessage = await HardwareClient.SetTextMessageOnMachine(machine.Id, Draveza.Services.EHardwareTextMessageType.EhtmtPayPleaseMessage);
        }
        return sendMessage;
    }

    public async Task<bool> SetClearMessage(MachineUI machine)
    {
        int maxTries = 3;
        bool sendMessage = false;
        int tryCount = 0;
        // Same three-try rule, for the blank message.
        while (!sendMessage && tryCount++ < maxTries)
        {
            sendMessage = await HardwareClient.SetTextMessageOnMachine(machine.Id, Draveza.Services.EHardwareTextMessageType.EhtmtEmpty);
        }
        return sendMessage;
    }
}
