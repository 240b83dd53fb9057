using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using draveza.service.client;
using Draveza.Protos.CustomTypes;
using static Draveza.Services.ServiceLifeCycleManager;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client.lifeCycleManager
{
    /// <summary>
    /// ServiceStatus mirrors the remote service status and raises PropertyChanged only when the
    /// value actually changes. It is seeded once after the first successful IsAlive, then updated
    /// from the status stream.
    /// </summary>
    public class LifeCycleManagerClient : DravezaServiceClient, ILifeCycleManagerClient, INotifyPropertyChanged
    {
        private readonly ILogger<LifeCycleManagerClient> _logger;
        private EServiceStatus _serviceStatus;
        private ServiceLifeCycleManagerClient? _client;
        private CancellationTokenSource? _listenStatusChangedToken;
        private bool disposedValue;
        private bool firstAliveDone = false;

        public event PropertyChangedEventHandler? PropertyChanged;

        public EServiceStatus ServiceStatus
        {
            get => this._serviceStatus;
            set => this.SetField(ref this._serviceStatus, value);
        }

        public LifeCycleManagerClient(ILogger<LifeCycleManagerClient> logger)
        {
            this._logger = logger;
        }

        protected override async Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                var response = await this._client!.IsAliveAsync(new Empty(), cancellationToken: token);

                // firstAliveDone is set only after the initial status fetch succeeds. If the fetch
                // throws, the catch returns false, the listener is not started, and the next check
                // tries again.
                if (!this.firstAliveDone)
                {
                    await this.OnFirstAlive(token);
                    this.firstAliveDone = true;
                }

                this.StartListenStatusChangeIfNeeded();
               
                return response.Data;
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "IsAlive failed for lifecycle manager");
                return false;
            }
        }

        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                this._logger.LogInformation($"Connect lifecycle manager on {address}:{port}");

                if (!ConnectChannel(address, port))
                {
                    this._logger.LogCritical("Can't connect channel lifecycle manager");
                    return false;
                }

                this._client = new(this._statusChannel);
                
                return true;
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "Can't connect to lifecycle manager");
                return false;
            }
        }

        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                // The 60-second deadline is computed from the time of the call.
                return (await this._client!.IsAvailableAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(60), cancellationToken: token)).Data;
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "IsAvailable failed for lifecycle manager");
                return false;
            }
        }

        /// <summary>
        /// UnloadAsync and GetServiceName need Connect to have run. Their RPC errors reach the
        /// caller.
        /// </summary>
        public async Task UnloadAsync(CancellationToken token = default)
        {
            var response = await this._client!.UnloadAsync(new Empty(), cancellationToken: token);
        }

        public async Task<string> GetServiceName(CancellationToken token = default)
        {
            return (await this._client!.GetServiceNameAsync(new Empty(), cancellationToken: token)).Data;
        }

        /// <summary>
        /// Cancelling the source ends the status stream. The finally block in
        /// StartListenStatusChangeAsync then disposes the source.
        /// </summary>
        protected override async Task DisposeAsync(bool disposing)
        {
            await base.DisposeAsync(disposing);

            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this._listenStatusChangedToken?.Cancel();
                }

                this._listenStatusChangedToken = null;
                this.disposedValue = true;
            }
        }

        private async Task OnFirstAlive(CancellationToken token)
        {
            var result = await this._client!.GetServiceStatusAsync(new Empty(), cancellationToken: token);
            this.ServiceStatus = result.Status;
        }

        private void OnPropertyChanged(string? propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Nothing is raised when the new value equals the old one. CallerMemberName supplies the
        /// property name, here ServiceStatus.
        /// </summary>
        private bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private void StartListenStatusChangeIfNeeded()
        {
            if (this._listenStatusChangedToken == null)
            {
                _ = this.StartListenStatusChangeAsync();
            }
        }

        /// <summary>
        /// There is no catch here. The finally block still clears the field on any exit, so the
        /// next CheckConnection starts a new stream.
        /// </summary>
        private async Task StartListenStatusChangeAsync()
        {
            this._listenStatusChangedToken?.Cancel();
            this._listenStatusChangedToken = new CancellationTokenSource();

            try
            {
                await this.ListenStatusChange(this._listenStatusChangedToken.Token);
            }
            finally
            {
                this._listenStatusChangedToken?.Cancel();
                this._listenStatusChangedToken?.Dispose();
                this._listenStatusChangedToken = null;
            }
        }

        private async Task ListenStatusChange(CancellationToken token)
        {
            try
            {
                using var stream = this._client!.ListenServiceStatusChanged(new Empty(), cancellationToken: token);
                await foreach (var message in stream.ResponseStream.ReadAllAsync(token))
                {
                    this._logger.LogTrace(
                        "StatusChanged : {Name} : {OldStatus} {NewStatus}",
                        message.ServiceName,
                        message.OldStatus,
                        message.NewStatus);

                    // PropertyChanged fires on the thread that reads the stream. Handlers that
                    // touch the UI must switch threads themselves.
                    this.ServiceStatus = message.NewStatus;
                }
            }
            catch (OperationCanceledException ex)
            {
                this._logger.LogTrace(ex, "ListenStatusChange canceled");
            }
        }
    }
}
