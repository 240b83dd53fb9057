using System;
using System.Threading;
using System.Threading.Tasks;
using CommandLine;
using draveza.service.client.superIo;
using draveza.service.superio.debugApp.commands;
using draveza.service.superio.Services.Payment;
using draveza.model.Payment;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace draveza.service.superio.debugApp.Commands
{
    /// <summary>
    /// Base class for every payment verb. The parser builds a new instance for each typed line, so
    /// all state here comes from that one line's options.
    /// </summary>
    public abstract class SuperIoPaymentCommand : ISuperIoMarsCommand, IConsoleCommand
    {
        protected readonly IPaymentWrapperFactory _wrapperFac;

        /// <summary>
        /// Reads Program.Provider, which Main builds before any command is parsed. The parser calls
        /// this parameterless constructor while parsing.
        /// </summary>
        public SuperIoPaymentCommand()
        {
            var serv = Program.Provider;
            _wrapperFac = serv.GetRequiredService<IPaymentWrapperFactory>();
        }


        /// <summary>
        /// Run a single operation
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public abstract Task Run(CancellationToken token = default);

        #region ARGS
        /// <summary>
        /// Required, so the parser rejects a payment command without -d before Run. The text is
        /// passed unchanged to the wrapper factory.
        /// </summary>
        [Option('d',"device",HelpText ="Payment device to use: MarsCoin, Verifone",Required =true)]
        public string DeviceIdArg { get; set; }

        #endregion

        #region Protected
        /// <summary>
        /// Get the payment wrapper corresponding to the parameters
        /// </summary>
        /// <returns></returns>
        protected IPaymentWrapper GetWrapper()
        {
            // Throws InvalidOperationException when DeviceIdArg is null. The main loop catches
            // this and prints it.
            ThrowOnInvalidDeviceId();

            return _wrapperFac.GetWrapper(DeviceIdArg);
        }

        protected void ThrowOnInvalidDeviceId()
        {
            if (DeviceIdArg == null)
                throw new InvalidOperationException("Device id not set. Use Open command to set the device id");
        }
        #endregion
    }




    #region Verbs
    [Verb("available",false, HelpText = "Is payment available")]
    public class SuperIoPaymentAvailableCommands : SuperIoPaymentCommand
    {

        public override async Task Run(CancellationToken token)
        {
            var res=await GetWrapper().IsAvailableAsync(token);

            Program.WriteMessageToUser($"Result : {res}");
        }
    }

    [Verb("minMax", false, HelpText = "Get min max amount")]
    public class SuperIoPaymentMinMaxCommands : SuperIoPaymentCommand
    {

        public override async Task Run(CancellationToken token)
        {
            MinMaxResult res = await GetWrapper().GetMinMaxAmountAsync(token);

            Program.WriteMessageToUser($"Min {res.Min} Max {res.Max}");
        }
    }

    [Verb("status", false, HelpText = "Get status")]
    public class SuperIoPaymentGetStatusCommands : SuperIoPaymentCommand
    {

        public override async Task Run(CancellationToken token)
        {
            EPaymentStatus status = await GetWrapper().GetStatusAsync(token);

            Program.WriteMessageToUser($"Status {status}");
        }
    }

    [Verb("open", false, HelpText = "Open payment session")]
    public class SuperIoPaymentsOpenCommands : SuperIoPaymentCommand
    {

        /// <summary>
        /// Parsed as decimal. Text that does not convert fails parsing, and Run is not called.
        /// </summary>
        [Option('a',"amount", HelpText = "Amount for the payment session",Required =true)]

        public decimal Amount { get; set; }

        public override async Task Run(CancellationToken token)
        {
            bool result = await GetWrapper().OpenAsync(Amount, token);

            Program.WriteMessageToUser($"Result {result}");
        }
    }

    [Verb("close", false, HelpText = "Close payment session")]
    public class SuperIoPaymentCloseCommands : SuperIoPaymentCommand
    {
        public override async Task Run(CancellationToken token)
        {
            bool result = await GetWrapper().CloseAsync(token);

            Program.WriteMessageToUser($"Result {result}");
        }
    }

    [Verb("resume", false, HelpText = "Resume payment session")]
    public class SuperIoPaymentResumeCommands : SuperIoPaymentCommand
    {

        [Option('a',"amount", HelpText = "Amount to resume for the payment session", Required = true)]

        public decimal Amount { get; set; }

        public override async Task Run(CancellationToken token)
        {
            bool result = await GetWrapper().ResumeAsync(Amount, token);

            Program.WriteMessageToUser($"Result {result}");
        }
    }

    [Verb("suspend", false, HelpText = "Suspend payment session")]
    public class SuperIoPaymentSuspendCommands : SuperIoPaymentCommand
    {
        public override async Task Run(CancellationToken token)
        {
            bool result = await GetWrapper().SuspendAsync(token);

            Program.WriteMessageToUser($"Result {result}");

        }
    }

    [Verb("refund", false, HelpText = "Refund payment session")]
    public class SuperIoPaymentRefundCommands : SuperIoPaymentCommand
    {
        /// <summary>
        /// Same decimal parsing as open. The amount goes to the wrapper as typed.
        /// </summary>
        [Option('a',"amount", HelpText = "Amount to refund for the payment session", Required = true)]

        public decimal Amount { get; set; }

        public override async Task Run(CancellationToken token)
        {
            bool result = await GetWrapper().RefundAsync(Amount, token);
            Program.WriteMessageToUser($"Result {result}");

        }
    }
    #endregion
}
