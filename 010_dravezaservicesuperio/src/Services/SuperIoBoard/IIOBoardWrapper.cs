using draveza.service.superio.Infrastructure.superIoBoard;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.superio.Services.SuperIoBoard
{
    public interface IIOBoardWrapper : IDravezaServiceCore, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        event EventHandler<InputRelayValueChangedArgs> InputRelayValueChanged;
        Task IncrementCashCounterAsync(int nbIncrement, CancellationToken token = default);
        Task InitializeAsync(CancellationToken token = default);
        Task<bool> IsIOBoardAvailableAsync(CancellationToken token = default);
        /// <summary>
        /// Relays are chosen by EIOCommand code, so the same enum names both the commands and the
        /// outputs.
        /// </summary>
        Task SetOutputRelayValueAsync(EIOCommand relay, bool newValue, CancellationToken token = default);
        Task<InputRelayValueChangedArgs> GetInputRelayValueAsync(EIOCommand relay, CancellationToken token = default);
        /// <summary>
        /// Width and separation are in milliseconds. nbPulses sets how many pulses are sent.
        /// </summary>
        Task PulseRelay(EIOCommand relay, int nbPulses, int pulsesWidthMs, int pulsesSeparationMs, CancellationToken token = default);
    }
}
