using draveza.toolkit.BlazorWebViewHandler;
using Draveza.Configurator;
using Microsoft.Extensions.Hosting;
using ServiceUI.Services;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Sms;
using System.Threading;
using System.Threading.Tasks;
using draveza.toolkit;
using System.Runtime.InteropServices;

namespace draveza.service.hardware
{
    /// <summary>
    /// Runs once at host start-up to bring up the interface dependencies, and reports the interface
    /// as down when the host stops.
    /// </summary>
    public class InitializeHostedService : IHostedService
    {
        private readonly ISmsService _smsService;
        private readonly IRemoteOrderManager _remoteOrderManager;
        private readonly IProjectInformations _projectInformation;
        private readonly Draveza.Configurator.IUiServiceCore _uiServiceCore;
        private readonly IWebViewHandler _webViewHandler;
        private readonly HardwareOperationManager _hardwareOperationManager;

        public InitializeHostedService(ISmsService smsService, IRemoteOrderManager remoteOrderManager, IWebViewHandler webViewHandler, Draveza.Configurator.IUiServiceCore uiServiceCore, HardwareOperationManager hardwareOperationManager)
        {
            _smsService = smsService;
            _remoteOrderManager = remoteOrderManager;
            _webViewHandler = webViewHandler;
            _uiServiceCore = uiServiceCore;
            _webViewHandler = webViewHandler;
            _hardwareOperationManager = hardwareOperationManager;
        }

        /// <summary>
        /// Each step is awaited before the next, so a failure or cancellation skips the remaining
        /// steps and stops host start-up. The embedded browser is prepared only on Windows.
        /// </summary>
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                await _webViewHandler.InitializeAsync(cancellationToken).ConfigureAwait(false);
            }

            await _smsService.InitializeAsync(cancellationToken).ConfigureAwait(false);
            await _uiServiceCore.InitializeAsync(cancellationToken).ConfigureAwait(false);
            // Remote orders start last, once SMS and the interface core are ready.
            _remoteOrderManager.Initialize();
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            // False marks the interface as down while the host is stopping.
            await _hardwareOperationManager.RegisterMachineUIStateChange(false);
        }
    }
}
