using draveza.model;
using draveza.service.client;

using Draveza.Services;

using sources.ServiceUI.Services.Simulator.Opts;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Simulator
{
    /// <summary>
    /// Each call waits the configured connect delay, then the activation delay when it is positive,
    /// and returns the configured outcome.
    /// </summary>
    public class HardwareSimulatorClient : SimulatorClientBase, IHardwareClient
    {
        public HardwareSimulatorClient(ISimulatorOptionsProvider simulatorOptions) : base(simulatorOptions, simulatorOptions.SimulatorOptions.Hardware)
        {
        }

        public override async Task<bool> IsAvailable(CancellationToken token = default(CancellationToken))
        {
            // The result is not checked, so CanConnect false only adds the connect delay and the
            // call carries on.
            await WaitForConnection(token);
            // The wait scales with the machine count, e.g. a delay of 500 with 4 machines waits
            // 2000 ms.
            await Task.Delay(OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay * OptionsProvider.SimulatorOptions.Hardware.Machines.Length, token);

            return OptionsProvider.SimulatorOptions.Hardware.IsAvailable;
        }

        public async Task<bool> ActivateDryer(string machineId, string programId, int minutes, bool addTime, CancellationToken token = default(CancellationToken))
        {
            await WaitForConnection(token);

            // Simule un délai de traitement
            if (OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay > 0)
                await Task.Delay(OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay, token);

            return OptionsProvider.SimulatorOptions.Hardware.CanActivateDryer;
        }

        public async Task<bool> ActivateWasher(string machineId, string programId, CancellationToken token = default(CancellationToken))
        {

            await WaitForConnection(token);
            // Simule un délai de traitement
            if (OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay > 0)
                await Task.Delay(OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay, token);
            return OptionsProvider.SimulatorOptions.Hardware.CanActivateWasher;
        }

        public async Task<bool> ActivateWasherOption(string machineId, string programId, string optionName, bool enable, CancellationToken token = default(CancellationToken))
        {
            await WaitForConnection(token);
            if (OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay > 0)
                await Task.Delay(OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay, token);
            return OptionsProvider.SimulatorOptions.Hardware.CanActivateWasher;
        }

        /// <summary>
        /// One info per configured machine: the configured Infos, with the machine's id and type.
        /// </summary>
        public async Task<IEnumerable<HardwareInfo>> GetMachinesInfo(CancellationToken token = default)
        {
            await WaitForConnection(token);
            var hardware = OptionsProvider?.SimulatorOptions?.Hardware;
            if (hardware?.Infos == null || hardware.Machines == null) return Enumerable.Empty<HardwareInfo>();

            return hardware.Machines.Where(m => m != null).Select(m => new HardwareInfo
            {
                MachineId = m.Id,
                MachineType = m.Type,
                Address = hardware.Infos.Address,
                DriverType = hardware.Infos.DriverType,
                Status = hardware.Infos.Status,
                ErrorNumberLow = hardware.Infos.ErrorNumberLow,
                ErrorNumberHigh = hardware.Infos.ErrorNumberHigh,
                ErrorCounter = hardware.Infos.ErrorCounter,
                SelectedProgramNumber = hardware.Infos.SelectedProgramNumber,
                EstimatedRestTime = hardware.Infos.EstimatedRestTime,
                RawStatus = hardware.Infos.RawStatus,
                DoorState = hardware.Infos.DoorState,
                RawInfo = hardware.Infos.RawInfo
            }).ToList();
        }

        public async Task<HardwareInfo> GetMachineInfos(string machineId, CancellationToken token = default)
        {

            await WaitForConnection(token);
            if (OptionsProvider == null) return null;

            if (OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay > 0)
                await Task.Delay(OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay, token);

            // Returns null when no Infos are configured.
            return OptionsProvider?.SimulatorOptions?.Hardware?.Infos;
        }

        public async Task<int> GetDryerAvailableRemainingTime(string machineId, CancellationToken token = default(CancellationToken))
        {
            return await Task.FromResult(80);
        }

        public async Task<bool> IsMachineAvailable(string machineId, CancellationToken token = default(CancellationToken))
        {
            await WaitForConnection(token);
            if (OptionsProvider?.SimulatorOptions?.Hardware?.MachineActivationDelay > 0)
                await Task.Delay(OptionsProvider.SimulatorOptions.Hardware.MachineActivationDelay, token);

            // With no machine list configured, every machine counts as available.
            if (OptionsProvider == null) return true;
            if (OptionsProvider?.SimulatorOptions == null) return true;
            if (OptionsProvider?.SimulatorOptions?.Hardware == null) return true;
            if (OptionsProvider?.SimulatorOptions?.Hardware?.Machines == null) return true;

            // Ids must match exactly and are case-sensitive; null entries are skipped, and with
            // duplicate ids the first entry wins.
            var machine = System.Array.Find(OptionsProvider?.SimulatorOptions?.Hardware?.Machines, m => m != null && m.Id == machineId);

            // An id missing from a configured list counts as unavailable.
            return machine != null && machine.Available;
        }

        public override async Task<bool> WaitForConnection(CancellationToken token = default(CancellationToken))
        {
            // The lifted comparison is false when any link is null, so the delay is skipped.
            if (OptionsProvider?.SimulatorOptions?.Hardware?.ConnectDelay > 0)
                await Task.Delay(OptionsProvider.SimulatorOptions.Hardware.ConnectDelay, token);

            if (OptionsProvider == null) return true;
            if (OptionsProvider.SimulatorOptions == null) return true;
            if (OptionsProvider.SimulatorOptions.Hardware == null) return true;

            // Missing options count as a successful connection.
            return OptionsProvider?.SimulatorOptions?.Hardware?.CanConnect ?? true;

        }

        /// <summary>
        /// This and the next three calls always report success, with no delay and no configuration
        /// lookup.
        /// </summary>
        public Task<bool> IsAlive(CancellationToken token = default(CancellationToken))
        {
            return Task.FromResult(true);
        }

        public Task<bool> CancelMachineActivation(string machineId, bool cancelActivation, CancellationToken token = default(CancellationToken))
        {
            return Task.FromResult(true);
        }

        public Task<bool> SetMachineOutOfOperation(string machineId, bool outOfOperation, CancellationToken token = default(CancellationToken))
        {
            return Task.FromResult(true);
        }

        public Task<bool> SetTextMessageOnMachine(string machineId, EHardwareTextMessageType messageType, CancellationToken token = default(CancellationToken))
        {
            return Task.FromResult(true);
        }
    }
}
