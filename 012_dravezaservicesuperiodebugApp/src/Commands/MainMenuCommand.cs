using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CommandLine;
using draveza.service.superio.debugApp;
using draveza.service.superio.debugApp.Commands;
using draveza.service.superio.Services.SuperIoBoard;
using Microsoft.Extensions.DependencyInjection;

namespace draveza.service.superio.debugApp.commands
{
    /// <summary>
    /// The main loop dispatches on this contract. A parsed verb that does not implement it is
    /// reported as an unknown command.
    /// </summary>
    public interface IConsoleCommand
    {
        /// <summary>
        /// Run a single operation
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Task Run(CancellationToken token = default);
    }

    public abstract class MainMenuCommand : IMainCommand, IConsoleCommand
    {

        #region Functions

        #region New Public

        public abstract Task Run(CancellationToken token);

        /// <summary>
        /// Replaces the whole verb set. Afterwards only types assignable to commandType, plus menu
        /// and exit, parse. The main-menu verbs stay unreachable until menu runs. Help is then
        /// printed for the new set.
        /// </summary>
        public static async Task LoadMainMenuVerb(Type commandType)
        {
            Program.LoadVerbs(new Type[]
              {commandType,
              typeof(MenuCommand),typeof(ExitCommand)
              });
            await Program.ProcessOnce(new string[] { "help" });
        }

        #endregion

        #endregion
    }

    #region Verbs

    [Verb("superIo", false, HelpText = "Go to super io menu")]
    public class SuperIoCommand : MainMenuCommand
    {
        /// <summary>
        /// Static because the parser creates a new SuperIoCommand each time superIo is typed. The
        /// flag keeps the input-relay handler from being added again on each entry into this menu.
        /// </summary>
        private static bool RelayChangedListenSet;

        private readonly IIOBoardWrapper _iOBoardWrapper;

        public SuperIoCommand()
        {
            var serv = Program.Provider;

            _iOBoardWrapper = serv.GetRequiredService<IIOBoardWrapper>();
        }

        #region Functions

        #region New Public
        public override async Task Run(CancellationToken token)
        {
            if (!RelayChangedListenSet)
            {
                _iOBoardWrapper.InputRelayValueChanged -= IOBoardWrapper_InputRelayValueChanged;
                _iOBoardWrapper.InputRelayValueChanged += IOBoardWrapper_InputRelayValueChanged;
                RelayChangedListenSet = true;
            }
            //change main menu command
            await LoadMainMenuVerb(typeof(ISuperIoServiceCommand));
        }
        #endregion

        #region Private
        private void IOBoardWrapper_InputRelayValueChanged(object sender, InputRelayValueChangedArgs e)
        {
            // e may be null, and then the name and value print as empty.
            Program.WriteMessageToUser($"Input relay value changed : {e?.RelayName} -> {e?.NewValue}");
        }

        #endregion

        #endregion
    }

    [Verb("payment", false, HelpText = "Go to super io payment menu")]
    public class PaymentCommand : MainMenuCommand
    {
        private readonly draveza.service.superio.Services.Payment.IPaymentWrapperFactory _wrapperFactory;
        private readonly Microsoft.Extensions.Logging.ILogger<PaymentCommand> _logger;

        public PaymentCommand()
        {
            var serv = Program.Provider;
            _wrapperFactory = serv.GetRequiredService<draveza.service.superio.Services.Payment.IPaymentWrapperFactory>();
            _logger = serv.GetRequiredService<Microsoft.Extensions.Logging.ILogger<PaymentCommand>>();
        }

        /// <summary>
        /// Static so the listeners start only on the first entry into the payment menu. Later
        /// entries only switch the verb set.
        /// </summary>
        private static CancellationTokenSource _mainToken;

        #region Functions

        #region New Public
        public override async Task Run(CancellationToken token)
        {
            if (_mainToken is null)
            {
                // Linked to both tokens, so the listeners stop on exit as well as when the token
                // of this first run is cancelled.
                _mainToken = CancellationTokenSource.CreateLinkedTokenSource(token, Program.MainToken.Token);

                // Not awaited, so both loops run in the background while the prompt returns. Each
                // catches and prints its own exceptions, because no caller observes these tasks.
                Wrapper_PaymentRefusedAsync(_mainToken.Token);
                Wrapper_MoneyInsertedAsync(_mainToken.Token);
            }
            //change main menu command
            await LoadMainMenuVerb(typeof(draveza.service.superio.debugApp.Commands.ISuperIoMarsCommand));
        }
        #endregion

        #region Private
        private async Task Wrapper_PaymentRefusedAsync(CancellationToken token)
        {
            try
            {
                var streams = new List<IAsyncEnumerable<draveza.service.superio.Infrastructure.Payments.KoEventArgs>>();
                foreach (var item in _wrapperFactory.PaymentWrappers)
                {
                    streams.Add(item.ListenKoAsync(token));
                }

                // One stream per wrapper, merged so refusals from every device print in arrival
                // order.
                var merged = System.Linq.AsyncEnumerableEx.Merge(streams);

                await foreach (var item in merged)
                {
                    Program.WriteMessageToUser($"payment refused : device {item.DeviceId}; cashed amount : {item.CashedAmount}");
                }
            }
            catch (Exception ex)
            {
                Program.WriteMessageToUser($"Error in Wrapper_PaymentRefusedAsync : {ex}");
            }
        }

        private async Task Wrapper_MoneyInsertedAsync(CancellationToken token)
        {
            try
            {
                var streams = new List<IAsyncEnumerable<draveza.service.superio.Infrastructure.Payments.CashingDoneEventArgs>>();
                foreach (var item in _wrapperFactory.PaymentWrappers)
                {
                    streams.Add(item.ListenMoneyInsertionAsync(token));
                }

                var merged = System.Linq.AsyncEnumerableEx.Merge(streams);

                await foreach (var item in merged)
                {
                    Program.WriteMessageToUser($"money inserted : device {item.DeviceId}; amount : {item.Amount}");
                }
            }
            catch (Exception ex)
            {
                Program.WriteMessageToUser($"Error in Wrapper_MoneyInsertedAsync : {ex}");
            }
        }
        #endregion

        #endregion
    }



    [Verb("exit", false, HelpText = "Exit application")]
    public class ExitCommand : IMainCommand, IConsoleCommand
    {
        #region Functions

        #region New Public
        /// <summary>
        /// Cancelling MainToken ends the main loop before its next prompt. It also runs callbacks
        /// registered on the token, including stopping the initializer started in Program.
        /// </summary>
        public Task Run(CancellationToken token)
        {
            Program.MainToken.Cancel();
            return Task.CompletedTask;
        }
        #endregion

        #region Private

        #endregion

        #endregion
    }

    [Verb("menu", false, HelpText = "Return to main menu")]
    public class MenuCommand : IConsoleCommand
    {
        #region Functions

        #region New Public
        public async Task Run(CancellationToken token)
        {
            // MenuCommand does not implement IMainCommand, so menu is absent from the main verb
            // set while exit is present.
            Program.LoadVerbs(typeof(IMainCommand));
            await Program.ProcessOnce(new string[] { "help" }, token);
        }
        #endregion

        #region Private

        #endregion

        #endregion
    }
    #endregion
}
