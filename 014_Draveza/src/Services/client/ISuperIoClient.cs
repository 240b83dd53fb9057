using draveza.model.SuperIo;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.services.client
{
    /*-----------------------------------------------------------------------------------*/

    /// <summary>
    /// SuperIo service client declaration.
    /// </summary>
    public interface ISuperIoClient : draveza.service.client.IDravezaServiceClient
    {

        /// <summary>
        /// Event raised when one of the configured output relay has a value change
        /// </summary>
        public event EventHandler<RelayValueChangedEventArgs> RelayValueChanged;

        public Task<InputRelayValue> GetInputRelayValueAsync(EInputRelay relay, CancellationToken token = default);

        /// <summary>
        /// Value changes on configured output relays are also reported through RelayValueChanged.
        /// </summary>
        public Task SetOutputRelayValueAsync(EOutputRelay relay, bool newValue, CancellationToken token = default);

        /// <summary>
        /// Pulse width and separation are both in milliseconds, unlike the period10ms arguments of
        /// the IVelbetroClient relay calls.
        /// </summary>
        public Task PulseRelay(EOutputRelay relay, int nbPulses, int pulsesWidthMs, int pulsesSeparationMs, CancellationToken token = default);

        public Task IncrementCashCounterAsync(int nbIncrement, CancellationToken token = default);

    }

    /*-----------------------------------------------------------------------------------*/
}
