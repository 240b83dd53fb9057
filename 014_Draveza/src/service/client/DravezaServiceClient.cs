using Grpc.Net.Client;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{
    /// <summary>
    /// Base for the service clients. It owns the gRPC channel, and derived classes build their
    /// stubs on _statusChannel after ConnectChannel succeeds.
    /// </summary>
    public abstract class DravezaServiceClient : IDravezaServiceClient, IAsyncDisposable
    {
        /// <summary>
        /// In seconds; used as the deadline for liveness checks.
        /// </summary>
        public const int AliveRequestTimeout = 60;

        #region Attributes
        protected GrpcChannel _statusChannel;
        protected string _serverAddress;
        protected int _serverPort;
        private bool disposedValue;
        #endregion

        #region Interfaces
        public async Task<bool> WaitForConnection(CancellationToken token = default)
        {
            return await Task.Run(async () =>
            {
                // Polls every 500 ms. True is also returned when the token is cancelled, so true
                // does not prove a connection. The delay ignores the token, so cancellation is
                // noticed up to 500 ms late.
                while (!token.IsCancellationRequested && !await CheckConnection(token))
                {
                    await Task.Delay(500);
                }

                return true;
            });
        }

        protected abstract Task<bool> CheckConnection(CancellationToken token = default);
        public abstract bool Connect(string address, int port = 6000);

        public virtual Task<bool> Disconnect()
        {
            return DisconnectChannel();
        }

        public abstract Task<bool> IsAvailable(CancellationToken token = default);
        #endregion

        #region Private members
        protected bool ConnectChannel(string address, int port)
        {
            try
            {
                _serverAddress = address;
                _serverPort = port;
                var httpHandler = new System.Net.Http.HttpClientHandler();
                // Creating the channel opens no connection, so true here only means the address
                // was accepted. Errors appear on the first call.
                _statusChannel = GrpcChannel.ForAddress($"http://{address}:{port}", new GrpcChannelOptions { HttpHandler = httpHandler });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected async Task<bool> DisconnectChannel()
        {
            try
            {
                // The channel is shut down before it is disposed. Any failure returns false
                // instead of throwing.
                await _statusChannel.ShutdownAsync();
                _statusChannel?.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region IDispose

        protected virtual async Task DisposeAsync(bool disposing)
        {
            // disposedValue makes repeated disposal do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    await Disconnect();
                }

                _statusChannel = null;
                disposedValue = true;
            }
        }

        public async ValueTask DisposeAsync()
        {
            await DisposeAsync(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
