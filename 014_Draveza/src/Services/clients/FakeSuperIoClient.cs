using draveza.model.SuperIo;
using draveza.services.client;
using Draveza.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.services.clients
{
    /// <summary>
    /// ISuperIoClient that never contacts a service. Every call succeeds at once, and
    /// RelayValueChanged is never raised.
    /// </summary>
    public class FakeSuperIoClient : ISuperIoClient
    {
        public event EventHandler<RelayValueChangedEventArgs> RelayValueChanged;

        /// <summary>
        /// The address and port are ignored, and connecting always reports success.
        /// </summary>
        public bool Connect(string address, int port = 6000)
        {
            return true;
        }

        public Task<bool> Disconnect()
        {
            return Task.FromResult(true);
        }

        public ValueTask DisposeAsync()
        {
            return ValueTask.CompletedTask;
        }

        public Task<InputRelayValue> GetInputRelayValueAsync(EInputRelay relay, CancellationToken token = default)
        {
            // Every input reads as on with raw value 1, whichever relay is asked.
            return Task.FromResult(new InputRelayValue(true, 1));
        }

        public Task IncrementCashCounterAsync(int nbIncrement, CancellationToken token = default)
        {
            return Task.CompletedTask;
        }

        public Task<bool> IsAvailable(CancellationToken token = default)
        {
            return Task.FromResult(true);
        }

        public Task PulseRelay(EOutputRelay relay, int nbPulses, int pulsesWidthMs, int pulsesSeparationMs, CancellationToken token = default)
        {
            return Task.CompletedTask;
        }

        public Task SetOutputRelayValueAsync(EOutputRelay relay, bool newValue, CancellationToken token = default)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true immediately, even when the token is already cancelled.
        /// </summary>
        public Task<bool> WaitForConnection(CancellationToken token = default)
        {
            return Task.FromResult(true);
        }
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

    }
}
