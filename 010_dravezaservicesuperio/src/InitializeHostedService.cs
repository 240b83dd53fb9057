using System.Threading;
using System.Threading.Tasks;
using draveza.service.superio.Infrastructure.Payments.MarsCf330;
using draveza.service.superio.Services.Payment.MarsCf330;
using draveza.service.superio.Services.SuperIoBoard;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace draveza.service.superio
{
    public class InitializeHostedService : IHostedService
    {
        private readonly IIOBoardWrapper _boardWrapper;
        private readonly ICoinAcceptorMarsWrapper _coinAcceptorMarsWrapper;

        private readonly ICF330LowLevelWrapper _cF330LowLevelWrapper;

        private readonly ILogger<InitializeHostedService> _logger;

        public InitializeHostedService(
            IIOBoardWrapper boardWrapper,
            ICF330LowLevelWrapper cF330LowLevelWrapper,
            ILogger<InitializeHostedService> logger,
            ICoinAcceptorMarsWrapper coinAcceptorMarsWrapper)
        {
            _boardWrapper = boardWrapper;
            _logger = logger;
            _coinAcceptorMarsWrapper = coinAcceptorMarsWrapper;
            _cF330LowLevelWrapper = cF330LowLevelWrapper;
        }

        /// <summary>
        /// Board and coin acceptor start in separate try blocks, so a board failure does not stop
        /// the coin acceptor from starting. Errors are logged and not rethrown, so the host still
        /// starts and serves gRPC even when the hardware fails to initialize.
        /// </summary>
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            _logger.LogDebug("Starting super io service");
            try
            {
                await _boardWrapper.InitializeAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex, "Error in StartAsync for superIoServiceAsVelbetroService and/or boardWrapper");
            }

            try
            {
                // The CF330 wrapper starts first; if it throws, the coin acceptor wrapper is never
                // initialized.
                await _cF330LowLevelWrapper.InitializeAsync(cancellationToken).ConfigureAwait(false);
                await _coinAcceptorMarsWrapper.InitializeAsync(cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex, "Error in StartAsync for coin acceptor mars");
            }
        }

        /// <summary>
        /// Nothing is released when the host stops.
        /// </summary>
        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
