using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using draveza.model;
using draveza.model.Telemetry;
using draveza.service.client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;

namespace ServiceUI.Services.Simulator
{
    /// <summary>
    /// Every call first waits the configured connect delay and fails or returns null when
    /// CanConnect is false.
    /// </summary>
    public class TelemetrySimulatorClient : SimulatorClientBase, ITelemetryClient
    {
        private readonly ILogger<TelemetrySimulatorClient> _logger;

        public bool IsPausedInternal { get; set; }

        public RemoteOrder LastPaidRemoteOrder { get; set; }

        public event OnRemoteOrderCreated RemoteOrderCreated;


        public TelemetrySimulatorClient(ISimulatorOptionsProvider simulatorOptions, ILogger<TelemetrySimulatorClient> logger) : base(simulatorOptions, simulatorOptions.SimulatorOptions.Telemetry)
        {
            _logger = logger;
            // Removing before adding keeps one subscription per instance; removing an absent
            // handler does nothing.
            OptionsProvider.OnSimulatorConfigChanged -= SimulatorConfigChanged;
            OptionsProvider.OnSimulatorConfigChanged += SimulatorConfigChanged;
            // Only binds the configured order; LastPaidRemoteOrder stays null until a config
            // change arrives.
            BindLastUpdateInConfig();
        }

        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            // Short-circuits, so the IsAvailable flag is read only after the delay and only when
            // connection succeeds.
            return await WaitForConnection(token) && Options.Telemetry.IsAvailable;
        }

        public async Task<bool> Pause(CancellationToken token = default)
        {
            var result = await WaitForConnection(token) && Options.Telemetry.IsPausePossible;
            if (result)
            {
                IsPausedInternal = true;
            }

            return result;
        }

        public async Task<bool> Resume(CancellationToken token = default)
        {
            var result = await WaitForConnection(token) && Options.Telemetry.IsResumePossible;
            if (result)
            {
                IsPausedInternal = false;
            }

            return result;
        }

        public async Task<bool> IsPaused(CancellationToken token = default)
        {
            return await WaitForConnection(token) && IsPausedInternal;
        }

        public override async Task<bool> WaitForConnection(CancellationToken token = default)
        {
            if (Options.Telemetry.ConnectDelay > 0)
            {
                // A cancelled token makes the delay throw TaskCanceledException.
                await Task.Delay(Options.Telemetry.ConnectDelay, token);
            }

            return Options.Telemetry.CanConnect;
        }

        public async Task<bool> ValidateOrder(int orderId, CancellationToken token = default)
        {
            return await WaitForConnection(token) && Options.Telemetry.CanValidateOrder;
        }

        public async Task<bool> CreateAction(ActionData action, CancellationToken token = default)
        {
            return await WaitForConnection(token) && Options.Telemetry.CanCreateAction;
        }

        public async Task<RemoteOrder> GetLastRemoteOrder(CancellationToken token = default)
        {
            RemoteOrder remoteOrder = null;

            if (await WaitForConnection(token))
            {
                // Stays null when CanConnect is false.
                remoteOrder = LastPaidRemoteOrder;
            }

            return remoteOrder;
        }

        protected override async Task DisposeAsync(bool disposing)
        {
            await base.DisposeAsync(disposing);
            if (disposing)
            {
                // Detaching lets the provider stop calling and referencing a disposed client.
                OptionsProvider.OnSimulatorConfigChanged -= SimulatorConfigChanged;
            }
        }

        private void SimulatorConfigChanged(object sender, ConfigurationChangedArgs args)
        {
            try
            {
                // Rebind before reading so LastOrder reflects the changed configuration.
                BindLastUpdateInConfig();
                var newOrder = Options.Telemetry.LastOrder;

                // The event fires for the first non-null order, or when the order id differs from
                // the held one; reloads with the same id raise nothing.
                if (newOrder != null)
                {
                    // Must be update
                    if (LastPaidRemoteOrder is null && newOrder.Order != null || LastPaidRemoteOrder is { } && newOrder.Order?.Id != LastPaidRemoteOrder.Order.Id)
                    {
                        LastPaidRemoteOrder = newOrder;
                        // Handlers run synchronously here, and their exceptions are caught and
                        // logged below.
                        RemoteOrderCreated?.Invoke(this, new RemoteOrderCreatedEventArgs(LastPaidRemoteOrder));
                    }
                }
            }
            catch (Exception e)
            {
                // Logged, not rethrown, so one failing reload does not reach the provider.
                _logger.LogError(e, "Error in SimulatorConfigChanged ");
            }
        }

        private void BindLastUpdateInConfig()
        {
            OptionsProvider.Configuration.GetSection("Simulator:Telemetry:LastOrder").BindJsonNet(Options.Telemetry.LastOrder);
        }

        public async Task<BoVoucher> GetVoucher(string code, CancellationToken token = default)
        {
            await WaitForConnection(token);
            // Connection result is ignored; an unknown code returns null.
            return Options.Telemetry.BoVouchers.FirstOrDefault(c => c.Code == code);
        }

        public async Task BurnVoucher(string code, CancellationToken token = default)
        {
            await WaitForConnection(token);
            var voucher = Options.Telemetry.BoVouchers.FirstOrDefault(c => c.Code == code);
            // Only the flag is checked; the voucher list is unchanged, so one code can be burned
            // repeatedly.
            if (voucher is null || voucher.CanBurn == false)
            {
                throw new Exception($"Cannot burn simulator voucher {code}");
            }
        }

        public async Task NewsletterSubscribe(string mail, CancellationToken token = default)
        {
            await WaitForConnection(token);
            
            if (Options.Telemetry.CanNewsLetterSubscribe == false)
            {
                throw new Exception($"Cannot subscribe to newsLetter with mail {mail}");
            }
        }

        public void Dispose()
        {
            
        }
    }
}
