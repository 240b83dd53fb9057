// Stand-in for the hardware service (ServiceHardware), which drives the laundry's washers and
// dryers: not part of this repository. It knows the machines of the programs file it is given and
// keeps, for each, until when it runs and with which program; no machine is driven, and the
// machines' panels (out of operation, text shown) are only logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using draveza.model;
using draveza.model.configuration.Machines;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging;
using MachineProgram = draveza.model.configuration.Machines.Program;

namespace BackEndServices
{
    public class HardwareService : ServiceHardware.ServiceHardwareBase
    {
        /// <summary>
        /// The longest a dryer runs: what a free dryer has available, as the kiosk expects (80).
        /// </summary>
        public const int DryerMinutes = 80;

        private readonly Dictionary<string, Machine> _machines;
        private readonly Dictionary<string, (DateTime Until, MachineProgram Program)> _running = new();
        private readonly ILogger<HardwareService> _logger;

        public HardwareService(string programsFile, ILogger<HardwareService> logger)
        {
            _machines = JsonSerializer.Deserialize<draveza.model.configuration.ProgramsConfiguration>(File.ReadAllText(programsFile)).Machines.ToDictionary(m => m.Id);
            _logger = logger;
        }

        private static Task<BoolMessage> Answer(bool data) => Task.FromResult(new BoolMessage { Data = data });

        public override Task<BoolMessage> IsAlive(Empty request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> IsAvailable(Empty request, ServerCallContext context) => Answer(_machines.Count > 0);

        public override Task<BoolMessage> ActivateWasher(HardwareActivateWasherMessage request, ServerCallContext context)
        {
            lock (_running)
            {
                var program = FreeProgram(request.MachineId, request.ProgramId, MachineType.Washer);
                return Answer(program != null && Run(request.MachineId, program, program.Duration));
            }
        }

        public override Task<BoolMessage> ActivateDryer(HardwareActivateDryerMessage request, ServerCallContext context)
        {
            lock (_running)
            {
                var program = FreeProgram(request.MachineId, request.ProgramId, MachineType.Dryer);
                var fits = request.Minutes > 0 && request.Minutes <= DryerMinutes;
                return Answer(program != null && fits && Run(request.MachineId, program, request.Minutes));
            }
        }

        public override Task<BoolMessage> IsMachineAvailable(HardwareMachineMessage request, ServerCallContext context)
        {
            lock (_running)
            {
                return Answer(IsFree(request.MachineId));
            }
        }

        /// <summary>
        /// The JSON of a HardwareInfo (as the client reads it), or "" for an unknown machine.
        /// </summary>
        public override Task<HardwareStringMessage> GetMachineInfos(HardwareStringMessage request, ServerCallContext context)
        {
            lock (_running)
            {
                if (!_machines.TryGetValue(request.Data, out var machine))
                {
                    return Task.FromResult(new HardwareStringMessage());
                }

                var left = SecondsLeft(machine.Id);
                var info = new HardwareInfo
                {
                    MachineId = machine.Id,
                    MachineType = machine.Type,
                    DriverType = DriverType.Fake,
                    Status = left > 0 ? HardwareStatus.Busy : HardwareStatus.Free,
                    // 2 is what the kiosk reads as running.
                    RawStatus = left > 0 ? 2 : 1,
                    EstimatedRestTime = left,
                    SelectedProgramNumber = left > 0 && int.TryParse(_running[machine.Id].Program.Id, out var number) ? number : 0,
                    DoorState = DoorState.Closed
                };
                return Task.FromResult(new HardwareStringMessage { Data = JsonSerializer.Serialize(info) });
            }
        }

        /// <summary>
        /// Minutes a dryer can still be bought: DryerMinutes less what it still runs; -1 for a
        /// machine that is not a dryer.
        /// </summary>
        public override Task<IntMessage> GetDryerAvailableRemainingTime(HardwareStringMessage request, ServerCallContext context)
        {
            lock (_running)
            {
                var dryer = _machines.TryGetValue(request.Data, out var machine) && machine.Type == MachineType.Dryer;
                var minutesLeft = (SecondsLeft(request.Data) + 59) / 60;
                return Task.FromResult(new IntMessage { Data = dryer ? Math.Max(0, DryerMinutes - minutesLeft) : -1 });
            }
        }

        /// <summary>
        /// The kiosk locks the panel of the machines it sells (and still starts them itself); the
        /// stand-in has no panel, so this is only logged.
        /// </summary>
        public override Task<BoolMessage> SetMachineOutOfOperation(HardwareOutOfOperationMessage request, ServerCallContext context)
        {
            _logger.LogInformation("Machine {Id} out of operation: {Out}", request.MachineId, request.OutOfOperation);
            return Answer(_machines.ContainsKey(request.MachineId));
        }

        public override Task<BoolMessage> SetTextMessageOnMachine(HardwareTextMessageOnMachineMessage request, ServerCallContext context)
        {
            _logger.LogInformation("Machine {Id} shows {Message}", request.MachineId, request.MessageType);
            return Answer(_machines.ContainsKey(request.MachineId));
        }

        private bool IsFree(string machineId) =>
            _machines.TryGetValue(machineId, out var machine) && !machine.IsDisabled && SecondsLeft(machineId) == 0;

        private MachineProgram FreeProgram(string machineId, string programId, MachineType type) =>
            IsFree(machineId) && _machines[machineId].Type == type
                ? _machines[machineId].Programs.FirstOrDefault(p => p.Id == programId && !p.Disabled)
                : null;

        private int SecondsLeft(string machineId) =>
            _running.TryGetValue(machineId, out var run) && run.Until > DateTime.Now ? (int)Math.Ceiling((run.Until - DateTime.Now).TotalSeconds) : 0;

        private bool Run(string machineId, MachineProgram program, int minutes)
        {
            _running[machineId] = (DateTime.Now.AddMinutes(minutes), program);
            _logger.LogInformation("Machine {Id} runs program {Program} until {Until:HH:mm}", machineId, program.Id, _running[machineId].Until);
            return true;
        }
    }
}
