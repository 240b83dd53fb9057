using System;
using System.Threading;
using System.Threading.Tasks;
using CommandLine;
using draveza.service.superio.debugApp.Commands;
using draveza.service.superio.Infrastructure.superIoBoard;
using draveza.service.superio.Services.SuperIoBoard;
using Microsoft.Extensions.DependencyInjection;

namespace draveza.service.superio.debugApp.commands
{
    #region Verbs
    /// <summary>
    /// Verbs of the super io menu. They parse only after superIo has loaded ISuperIoServiceCommand.
    /// </summary>
    [Verb("Get", false, HelpText = "Get input relay value")]
    public class GetRelayValueCommand : ISuperIoServiceCommand, IConsoleCommand
    {
        private readonly IIOBoardWrapper _iOBoardWrapper;
        /// <summary>
        /// Resolves the board wrapper from Program.Provider when the parser constructs the command.
        /// </summary>
        public GetRelayValueCommand()
        {
            var serv = Program.Provider;
            _iOBoardWrapper = serv.GetRequiredService<IIOBoardWrapper>();
        }

        #region Functions

        #region New Public
        /// <summary>
        /// Name is matched to EIOCommand ignoring case. An unknown name makes Enum.Parse throw
        /// ArgumentException, which the main loop catches and prints. Numeric text also parses,
        /// even when no member has that value.
        /// </summary>
        public async Task Run(CancellationToken token)
        {
            {
                //Parse Name to relay command id
                var relayId = Enum.Parse<EIOCommand>(Name, true);

                var val = await _iOBoardWrapper.GetInputRelayValueAsync(relayId, token);

                Program.WriteMessageToUser($"{Name} : {val}");
            }
        }
    #endregion

    #region Private
    #endregion

    #region Args
        [Option('n', "name", HelpText = @"Name of the relay", Required = true)]
        public string Name { get; set; }

    #endregion

    #endregion
    }

    [Verb("Set", false, HelpText = "Set output relay value")]
    public class SetRelayValueCommand : ISuperIoServiceCommand, IConsoleCommand
    {
        private readonly IIOBoardWrapper _iOBoardWrapper;

        public SetRelayValueCommand()
        {
            var serv = Program.Provider;
            _iOBoardWrapper = serv.GetRequiredService<IIOBoardWrapper>();
        }

        #region Functions

        #region New Public
        /// <summary>
        /// Name matching works as in Get, including the ArgumentException on unknown names.
        /// </summary>
        public async Task Run(CancellationToken token)
        {
            {
                //Parse Name to relay command id
                var relayId = Enum.Parse<EIOCommand>(Name, true);

                await _iOBoardWrapper.SetOutputRelayValueAsync(relayId, Value.Value, token);

                Program.WriteMessageToUser($"Done");
            }
        }
        #endregion

        #region Private
        #endregion

        #region Args
        [Option('n', "name", HelpText = @"Name of the relay", Required = true)]
        public string Name { get; set; }

        /// <summary>
        /// Required, so parsing fails before Run when -v is absent, and Value.Value always has a
        /// value here.
        /// </summary>
        [Option('v', "value", HelpText = @"Value to set", Required = true)]
        public bool? Value { get; set; }

        #endregion

        #endregion
    }

    [Verb("IncCashCounter", false, HelpText = "Increment cash counter")]
    public class IncCashCounterCommand : ISuperIoServiceCommand, IConsoleCommand
    {
        private readonly IIOBoardWrapper _iOBoardWrapper;

        public IncCashCounterCommand()
        {
            var serv = Program.Provider;
            _iOBoardWrapper = serv.GetRequiredService<IIOBoardWrapper>();
        }

        #region Functions

        #region New Public
        public async Task Run(CancellationToken token)
        {
            {
                //Pulse the relay
                await _iOBoardWrapper.IncrementCashCounterAsync(Pulses, token);

                Program.WriteMessageToUser($"Done");
            }
        }
        #endregion

        #region Private
        #endregion

        #region Args
        /// <summary>
        /// Defaults to 1 when -p is omitted. The count is passed on unchecked, so zero or negative
        /// values reach the board wrapper as typed.
        /// </summary>
        [Option('p', "pulses", HelpText = @"number of pulses to send", Required = false)]
        public int Pulses { get; set; } = 1;

        #endregion

        #endregion
    }

    [Verb("IsAvailable", false, HelpText = "Is super io available")]
    public class IsAvailableSuperIoCommand : ISuperIoServiceCommand, IConsoleCommand
    {
        private readonly IIOBoardWrapper _iOBoardWrapper;

        public IsAvailableSuperIoCommand()
        {
            var serv = Program.Provider;
            _iOBoardWrapper = serv.GetRequiredService<IIOBoardWrapper>();
        }

        #region Functions

        #region New Public
        public async Task Run(CancellationToken token)
        {
            var res = await _iOBoardWrapper.IsIOBoardAvailableAsync(token);

            Program.WriteMessageToUser($"Result : {res}");
        }
        #endregion

        #region Private
        #endregion

        #endregion
    }


    [Verb("Pulse", false, HelpText = "Pulse a relay")]
    public class PulseRelayCommand : ISuperIoServiceCommand, IConsoleCommand
    {
        private readonly IIOBoardWrapper _iOBoardWrapper;

        public PulseRelayCommand()
        {
            var serv = Program.Provider;
            _iOBoardWrapper = serv.GetRequiredService<IIOBoardWrapper>();
        }

        #region Functions

        #region New Public
        /// <summary>
        /// The relay name is parsed as in Get. Pulse count and timings go to the board wrapper as
        /// given.
        /// </summary>
        public async Task Run(CancellationToken token)
        {
            //Parse Name to relay command id
            var relayId = Enum.Parse<EIOCommand>(Name, true);

            //Pulse the relay
            await _iOBoardWrapper.PulseRelay(relayId, Pulses, WidthMs, SeparationMs, token);

            Program.WriteMessageToUser($"Done");
        }
        #endregion

        #region Private
        #endregion

        #region Args
        [Option('n', "name", HelpText = @"Name of the relay", Required = true)]
        public string Name { get; set; }

        [Option('p', "pulses", HelpText = @"number of pulses to send", Required = false)]
        public int Pulses { get; set; } = 1;

        /// <summary>
        /// Per the help text, each pulse holds WidthMs high and then SeparationMs low, both 100 ms
        /// by default. For example, "-p 3 -w 50" sends three 50 ms high phases, each followed by
        /// 100 ms low.
        /// </summary>
        [Option('w', "widthMs", HelpText = @"time in miliseconds to stay in high value", Required = false)]
        public int WidthMs { get; set; } = 100;

        [Option('s', "sepMs", HelpText = @"time in miliseconds to stay in low value", Required = false)]
        public int SeparationMs { get; set; } = 100;
        #endregion

        #endregion
    }
    #endregion
}
