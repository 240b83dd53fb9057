using Grpc.Core;
using draveza.model.SuperIo;
using draveza.service.client;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using static Draveza.Services.ServiceSuperIo;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.services.client
{
    /// <summary>
    /// gRPC client for the Super IO service. Relay input changes arrive through RelayValueChanged
    /// once a connection check has opened the listening stream. Only IsAvailable catches errors;
    /// the relay and cash calls pass RPC failures to the caller.
    /// </summary>
    public class SuperIoClient : DravezaServiceClient, ISuperIoClient
    {
        private ServiceSuperIoClient _client;
        private CancellationTokenSource _listenRelayValueChangedToken;
        private readonly ILogger<SuperIoClient> _logger;
        public event EventHandler<RelayValueChangedEventArgs> RelayValueChanged;

        public SuperIoClient(ILogger<SuperIoClient> logger)
        {
            _logger = logger;
        }

        #region Interfaces
        public override bool Connect(string address, int port = 6012)
        {
            try
            {
                if (!ConnectChannel(address, port))
                {
                    return false;
                }

                // The stub is created only after the channel exists. The other calls need Connect
                // to have returned true first.
                _client = new ServiceSuperIoClient(_statusChannel);
                return true;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Cannot connect Super IO client");
                return false;
            }
        }

        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            // Availability is asked only after the IsAlive check has succeeded.
            return (await _client.IsAvailableAsync(new(), cancellationToken: token)).Data;
        }

        public async Task IncrementCashCounterAsync(int nbIncrement, CancellationToken token = default)
        {
            await _client.IncrementCashCounterAsync(new() { Data = nbIncrement }, cancellationToken: token);
        }

        public async Task SetOutputRelayValueAsync(EOutputRelay relay, bool newValue, CancellationToken token = default)
        {
            await _client.SetOutputRelayValueAsync(new OutputRelayValueMessage() { OutputRelayId = ConvertOutputRelayEnum(relay), Value = newValue }, cancellationToken: token);
        }

        public async Task<InputRelayValue> GetInputRelayValueAsync(EInputRelay relay, CancellationToken token = default)
        {
            var message = await _client.GetInputRelayValueAsync(new InputRelayIdMessage() { InputRelayId = ConvertInputRelayEnum(relay) }, cancellationToken: token);
            return new InputRelayValue(message.Value, message.RawValue);
        }

        public async Task PulseRelay(EOutputRelay relay, int nbPulses, int pulsesWidthMs, int pulsesSeparationMs, CancellationToken token = default)
        {
            await _client.PulseRelayAsync(new PulseRelayMessage() { OutputRelayId = ConvertOutputRelayEnum(relay), NbPulses = nbPulses, PulsesWidthMs = pulsesWidthMs, PulsesSeparationhMs = pulsesSeparationMs }, cancellationToken: token);
        }
        #endregion

        #region Private members
        protected override async Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                var isAlive = (await _client.IsAliveAsync(new(), cancellationToken: token)).Data;
                // The listener is started after any IsAlive reply, whatever its value. After a
                // stream ends, the next connection check reopens it.
                StartListenRelayValueChangedIfNeeded();
                return isAlive;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error when checking for Super IO client connection");
                return false;
            }
        }

        private void StartListenRelayValueChangedIfNeeded()
        {
            // The token field also serves as the "listening" flag: null means no stream is open.
            // The task is discarded because its errors are logged inside.
            if (_listenRelayValueChangedToken == null)
            {
                _ = StartListenRelayValueChangedAsync();
            }
        }

        private async Task StartListenRelayValueChangedAsync()
        {
            _listenRelayValueChangedToken?.Cancel();
            // This is assigned before the first await, so the field is already non-null when
            // control returns to the caller. A second check therefore does not open a second
            // stream.
            _listenRelayValueChangedToken = new();
            try
            {
                await ListenRelayValueChanged(_listenRelayValueChangedToken.Token);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in StartListenRelayValueChangedAsync");
            }
            finally
            {
                // Resetting the field to null lets the next connection check restart listening,
                // whether the stream ended normally, failed or was cancelled.
                _listenRelayValueChangedToken?.Cancel();
                _listenRelayValueChangedToken?.Dispose();
                _listenRelayValueChangedToken = null;
            }
        }

        private async Task ListenRelayValueChanged(CancellationToken token)
        {
            try
            {
                using var stream = _client.ListenInputChanged(new(), cancellationToken: token);
                await foreach (var message in stream.ResponseStream.ReadAllAsync(token))
                {
                    _logger.LogTrace("Relay value changed : {Name} : {NewValue}", message.InputRelayId, message.Value);
                    // Handlers run inside the read loop. A handler that throws ends the stream;
                    // the error is logged and the stream is reopened on the next connection check.
                    RelayValueChanged?.Invoke(this, new RelayValueChangedEventArgs(ConvertInputRelayEnum(message.InputRelayId), message.Value));
                }
            }
            catch (OperationCanceledException ex)
            {
                _logger.LogTrace(ex, "ListenRelayValueChanged canceled");
            }
        }

        /// <summary>
        /// These conversions are plain casts. They rely on both enums sharing numeric values, and
        /// an unmatched value passes through as an unnamed number.
        /// </summary>
        private ProtoEOutputRelay ConvertOutputRelayEnum(EOutputRelay outputRelay)
        {
            return (ProtoEOutputRelay)outputRelay;
        }

        private ProtoEInputRelay ConvertInputRelayEnum(EInputRelay inputRelay)
        {
            return (ProtoEInputRelay)inputRelay;
        }

        private EInputRelay ConvertInputRelayEnum(ProtoEInputRelay inputRelay)
        {
            return (EInputRelay)inputRelay;
        }
        #endregion
    }
}
