using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Net.Client;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client.ui
{
    /// <summary>
    /// Client for the UI service, used to check whether it is reachable. Failures are logged and
    /// reported as false.
    /// </summary>
    public class UIClient : DravezaServiceClient, IUIClient
    {
        private static UIClient _instance;
        private ServiceUI.ServiceUIClient _client;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static UIClient Instance
        {
            get
            {
                return _instance ??= new UIClient();
            }
        }

        /// <summary>
        /// No deadline here, so a hung service blocks until the token is cancelled.
        /// </summary>
        protected async override Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                var response = await _client.IsAliveAsync(new Empty(), cancellationToken: token);
                return response.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"IsAlive failed for UI : {e}");
                return false;
            }
        }

        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                _logger.Info($"Connect UI {address}:{port}");
                if (!ConnectChannel(address, port))
                {
					_logger.Fatal("Can't connect channel UI");
					return false;
                }

				// Until this runs, _client is null and CheckConnection returns false through its
				// catch.
				this._client = new ServiceUI.ServiceUIClient(_statusChannel);

				return true;
			}
			catch (Exception e)
			{
				_logger.Fatal($"Can't connect to UI : {e}");
				return false;
			}
        }

        public async Task<bool> Disconnect()
        {
            return await base.DisconnectChannel();
        }

		public async override Task<bool> IsAvailable(CancellationToken token = default)
		{
			if (!await CheckConnection(token))
				return false;

			try
            {
                // A stalled service answers with DeadlineExceeded after 60 seconds, which the
                // catch turns into false.
                var response = await _client.IsAvailableAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(60), cancellationToken: token);
				return response.Data;
			}
			catch (Exception e)
			{
				_logger.Fatal($"IsAvailable failed for UI : {e}");
				return false;
			}
		}
    }
}
