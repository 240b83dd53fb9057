using draveza.model.SuperIo;
using System;

namespace draveza.services.client
{
    /// <summary>
    /// Raised by <see cref="ISuperIoClient.RelayValueChanged"/> when an input relay changes.
    /// </summary>
    public class RelayValueChangedEventArgs : EventArgs
    {
        public EInputRelay Relay { get; }
        public bool NewValue { get; }

        public RelayValueChangedEventArgs(EInputRelay relay, bool newValue)
        {
            Relay = relay;
            NewValue = newValue;
        }
    }

    /// <summary>
    /// The value of an input relay, and the raw reading behind it.
    /// </summary>
    public record InputRelayValue(bool Value, int RawValue);
}
