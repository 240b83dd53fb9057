using draveza.service.client;

using sources.ServiceUI.Services.Simulator.Opts;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;

using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Simulator
{
    /// <summary>
    /// The send methods and IsAvailable answer at once with the configured Hotfolder flags; only
    /// WaitForConnection waits.
    /// </summary>
    public class HotFolderSimulatorClient : SimulatorClientBase, IHotfolderClient
    {
        public HotFolderSimulatorClient(ISimulatorOptionsProvider simulatorOptions) : base(simulatorOptions, simulatorOptions.SimulatorOptions.Hotfolder)
        {
        }
        public override Task<bool> IsAvailable(CancellationToken token = default(CancellationToken))
        {
            return Task.FromResult(Options.Hotfolder.IsAvailable);
        }

        /// <summary>
        /// The simulated hot folder serves every service alike.
        /// </summary>
        public Task<bool> IsAvailable(string serviceName, CancellationToken token = default(CancellationToken))
        {
            return IsAvailable(token);
        }

        public Task<bool> SendEmail(string address, string subject, string message, bool isHtml = false, string[] attachments = null, CancellationToken token = default(CancellationToken))
        {
            return Task.FromResult(Options.Hotfolder.CanSendEmail);
        }

        public Task<bool> SendSms(string phoneNumber, string messageToSend, int delayMinuteDuration, CancellationToken token = default(CancellationToken))
        {
            return Task.FromResult(Options.Hotfolder.CanSendSMS);
        }

        public override async Task<bool> WaitForConnection(CancellationToken token = default(CancellationToken))
        {

            // Without a Hotfolder section, the method returns true at once.
            if (Options == null || Options.Hotfolder == null) return true;
            // The delay is given no cancellation token, so it runs to the end even if the caller
            // cancels.
            if (Options?.Hotfolder?.ConnectDelay > 0)
                await Task.Delay(Options.Hotfolder.ConnectDelay);


            return Options?.Hotfolder?.CanConnect ?? true;
        }
    }
}
