using Draveza.Services;
using Grpc.Core;
using Google.Protobuf.WellKnownTypes;
using Grpc.Net.Client;
using draveza.model.Telemetry;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json;

namespace draveza.service.client
{
    public record RemoteOrderCreatedEventArgs (RemoteOrder Order);

    /// <summary>
    /// Client for the telemetry service. Besides unary calls, it keeps a server stream that raises
    /// RemoteOrderCreated for each order pushed by the service.
    /// </summary>
    public class TelemetryClient : DravezaServiceClient, ITelemetryClient
    {
        private static TelemetryClient _instance;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private ServiceTelemetry.ServiceTelemetryClient _client;
        
        /// <summary>
        /// Non-null while a listener stream is running. Null means none is running, and the next
        /// CheckConnection starts one.
        /// </summary>
        private CancellationTokenSource _tokenOrderCreated;
        private readonly object _listenLock = new object();
        private bool disposedValue;

        public event OnRemoteOrderCreated RemoteOrderCreated;

        public static TelemetryClient Instance
        {
            get
            {
                return _instance ??= new TelemetryClient();
            }
        }

        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                _logger.Info($"Connect telemetry {address}:{port}");
                if (!ConnectChannel(address, port))
                {
                    _logger.Fatal("Can't connect channel telemetry");
                    return false;
                }

                this._client = new ServiceTelemetry.ServiceTelemetryClient(_statusChannel);

                return true;
            }
            catch (Exception e)
            {
                _logger.Fatal($"Can't connect to telemetry : {e}");
                return false;
            }
        }

        public async override Task<bool> IsAvailable(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return false;

            try
            {
                var response = await _client.IsAvailableAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(60), cancellationToken: token);
                return response.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"IsAvailable failed for telemetry : {e}");
                return false;
            }
        }

        protected async override Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                // The listener is started or restarted here, before IsAlive is known. After a
                // stream ends or fails, the next call on this client reopens it. The field is set
                // under the lock before the background task starts, so only one listener runs.
                lock (_listenLock)
                {
                    if(_tokenOrderCreated == null)
                    {
                        ListenOrderCreated();
                    }
                }
                
                var response = await _client.IsAliveAsync(new Empty(), cancellationToken: token);
                return response.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"IsAlive failed for telemetry : {e}");
                return false;
            }
        }

        public async Task<bool> Pause(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return false;

            try
            {
                var response = await _client.PauseAsync(new Empty(), cancellationToken: token);
                _logger.Info($"Pause the telemetry service - result = {response.Data}");
                return response.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"Pause failed for telemetry : {e}");
                return false;
            }
        }

        public async Task<bool> Resume(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return false;

            try
            {
                var response = await _client.ResumeAsync(new Empty(), cancellationToken: token);
                _logger.Info($"Resume the telemetry service - result : {response.Data}");
                return response.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"Resume failed for telemetry : {e}");
                return false;
            }
        }

        public async Task<bool> IsPaused(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return false;

            try
            {
                var response = await _client.IsPausedAsync(new Empty(), cancellationToken: token);
                
                _logger.Info("Telemetry IsPaused - result : {Data}", response.Data);

                return response.Data;
            }
            catch (Exception e)
            {
                _logger.Error(e, "IsPaused failed for telemetry");
                return false;
            }
        }

        /// <summary>
        /// Unlike the methods above, this method and those below have no catch. gRPC and JSON
        /// exceptions reach the caller, and only an unreachable service turns into a false or null
        /// result.
        /// </summary>
        public async Task<bool> ValidateOrder(int orderId, CancellationToken token = default)
        {
			if (!await CheckConnection(token))
				return false;

			var request = new TelemetryIntMessage { Data = orderId };

			var response = await _client.ValidateOrderAsync(request, cancellationToken: token);

            return response.Data;
        }

        public async Task<bool> CreateAction(ActionData action, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return false;

			var request = new TelemetryStringMessage { Data = JsonSerializer.Serialize(action) };

			var response = await _client.CreateActionAsync(request, cancellationToken: token);

            return response.Data;
		}

        public async Task<RemoteOrder> GetLastRemoteOrder(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return null;

            var response = await _client.GetLastRemoteOrderAsync(new Empty(), cancellationToken: token);

            RemoteOrder order = null;

            if(!string.IsNullOrEmpty(response.Data))
            {
                order = System.Text.Json.JsonSerializer.Deserialize<RemoteOrder>(response.Data);
            }
            
            return order;
        }

        /// <summary>
        /// Returns null both when the service is unreachable and when the code matches no voucher.
        /// </summary>
        public async Task<BoVoucher> GetVoucher(string code, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return null;

            BoVoucher voucher = null;

            var requestCode = new TelemetryStringMessage{ Data = code};

            var response = await _client.GetVoucherAsync(requestCode, cancellationToken: token);

            if(!string.IsNullOrEmpty(response.Data))
            {
                voucher = JsonSerializer.Deserialize<BoVoucher>(response.Data);
            }

            return voucher;
        }

        /// <summary>
        /// Returns without error and without burning when the service is unreachable. Only a
        /// refusal by the service throws.
        /// </summary>
        public async Task BurnVoucher(string code, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return;

            var requestCode = new TelemetryStringMessage{ Data = code};

            var response = await _client.BurnVoucherAsync(requestCode, cancellationToken: token);

            if(!response.Data)
            {
                throw new Exception($"Cannot burn voucher with code {code}");
            }
        }

        /// <summary>
        /// Throws both when the service is unreachable and when the service refuses the address.
        /// </summary>
        public async Task NewsletterSubscribe(string mail, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                throw new Exception("Cannot connect to telemetry service");

            var mailRequest = new TelemetryStringMessage{ Data = mail};

            var response = await _client.NewsletterSubscribeAsync(mailRequest, cancellationToken: token);

            if(!response.Data)
            {
                throw new Exception($"Subscribe to newsletter with mail {mail}");
            }
        }

        /// <summary>
        /// The base is disposed first, then the order listener is cancelled. disposedValue makes
        /// repeated calls cancel only once.
        /// </summary>
        protected async override Task DisposeAsync(bool disposing)
        {
            await base.DisposeAsync(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
		            CancelListenOrder();
                }

                disposedValue = true;
            }
        }

        private void ListenOrderCreated()
        {
            // Any earlier stream is cancelled before its source is replaced, so this path
            // keeps one listener at a time.
            CancelListenOrder();
            var source = new CancellationTokenSource();
            _tokenOrderCreated = source;

            // Fire-and-forget on the thread pool, so the caller returns at once and never sees the
            // stream's exceptions.
            Task.Run(async () =>
            {
                try
                {
                    _logger.Debug("ListenOrderCreated");

                    var token = source.Token;

                    using var stream = _client.ListenRemoteOrder(new Empty(), cancellationToken: token);

                    // The loop ends when the server closes the stream. Cancellation ends it by
                    // throwing, which the catch logs.
                    await foreach (var responseData in stream.ResponseStream.ReadAllAsync(token))
                    {
                        _logger.Trace("new order : {Order}", responseData.Data);
                        // An empty or malformed payload throws here and ends the stream. The next
                        // CheckConnection then reopens it.
                        var order = System.Text.Json.JsonSerializer.Deserialize<RemoteOrder>(responseData.Data);
                        // Handlers run on the background thread. An exception thrown by a handler
                        // also ends the stream.
                        RemoteOrderCreated?.Invoke(this, new RemoteOrderCreatedEventArgs(order));
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e, $"Error in ListenOrderCreated ");
                }
                finally
                {
                    // Clearing the source lets the next CheckConnection start a fresh listener.
                    source.Cancel();
                    Interlocked.CompareExchange(ref _tokenOrderCreated, null, source);
                }
            });
        }

		private void CancelListenOrder()
		{
			if (_tokenOrderCreated != null)
			{
				_logger.Debug($"Cancelling ListenOrderCreated");
				_tokenOrderCreated.Cancel();
				_tokenOrderCreated = null;
			}
		}
    }
}
