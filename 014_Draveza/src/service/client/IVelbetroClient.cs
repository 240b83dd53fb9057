using draveza.model.Velbetro;

using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace draveza.service.client
{
    /*-----------------------------------------------------------------------------------*/

    /// <summary>
    /// Delegate: event coin insertion
    /// </summary>
    /// <param name="channel">Channel: number of pulses received</param>
    public delegate void OnCoinInsertionHandler(int channel);

    /// <summary>
    /// Delegate: event bill insertion
    /// </summary>
    /// <param name="pulseNumber">Pulse number: value of the inserted bill</param>
    public delegate void OnBillInsertionHandler(int pulseNumber);

    /// <summary>
    /// Delegate: event input changed
    /// </summary>
    /// <param name="inputId">Id: id of the changed input</param>
    /// <param name="state">State: state of the input</param>
    public delegate void OnInputChangedHandler(int inputId, bool state);

    /// <summary>
    /// Delegate: event notification VelbeTro
    /// </summary>
    /// <param name="notificationId">notificationId: Id of the notification</param>
    /// <param name="data">data: Data received of the notification</param>
    public delegate void OnVelbeTroNotificationHandler(string notificationId, byte[] data);

    /// <summary>
    /// VelbeTro service client declaration.
    /// </summary>
    public interface IVelbetroClient : IDravezaServiceClient
    {

        /// <summary>
        /// Define the event when coin insertion detected.
        /// </summary>
        public event OnCoinInsertionHandler OnCoinInsertionEvent;

        /// <summary>
        /// Define the event when bill insertion detected.
        /// </summary>
        public event OnBillInsertionHandler OnBillInsertionEvent;

        /// <summary>
        /// Define the event when the input state changed.
        /// </summary>
        public event OnInputChangedHandler OnInputChangedEvent;

        /// <summary>
        /// Define the event when notifications received from VelbeTro.
        /// </summary>
        public event OnVelbeTroNotificationHandler OnVelbeTroNotificationEvent;


        /// <summary>
        /// <para>Initialize the VelbeTro service and open the com (or TCP) port with the VelbeTro service.</para>
        /// <para>All Velbetro method are to be called after Initialize!!!</para>
        /// </summary>
        /// <returns>True if the initialization succeded, false otherwise</returns>
        /// <exception cref="ServiceException">Thrown if initialization failed with the reason</exception>
        public Task<bool> Initialize(CancellationToken token = default);

        /// <summary>
        /// <para>Get the VelbeTro service alive status.</para>
        /// <para>See Alive</para>
        /// </summary>
        /// <param name="token"></param>
        /// <returns>True if the VelbeTro service is alive, response otherwise</returns>
        public Task<bool> IsAlive(CancellationToken token = default);

        /// <summary>
        /// <para>Close the VelbeTro service and the Tcp</para>
        /// <para>All VelbeTro method fail is Close is more recent than Initialize.</para>
        /// </summary>
        /// <returns>True if the closing succeeded, false otherwise</returns>
        public Task<bool> Close(CancellationToken token = default);

        /// <summary>
        /// Gets information about a given board.
        /// </summary>
        /// <param name="boardId"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<VelbetroBoardInformation> GetBoardInformation(VelbetroBoardType boardId, CancellationToken token = default);

        /// <summary>
        /// Starts the washing cycle by pulsing a relay for a defined number of pulses.
        /// </summary>
        /// <param name="boardId"></param>
        /// <param name="relayId"></param>
        /// <param name="period10ms"></param>
        /// <param name="nbPulses"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> StartWasher(VelbetroBoardType boardId, int relayId, int period10ms, int nbPulses, CancellationToken token = default);

        /// <summary>
        /// Gets the given washer machine status
        /// </summary>
        /// <param name="boardId"></param>
        /// <param name="relays"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<Dictionary<int, bool>> GetWasherStatus(VelbetroBoardType boardId, int[] relays, CancellationToken token = default);

        /// <summary>
        /// Starts the given dryer by pulsing a relay for a defined number of pulses.
        /// </summary>
        /// <param name="boardId"></param>
        /// <param name="relayId"></param>
        /// <param name="pulseNumber"></param>
        /// <param name="period10ms"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> StartDryer(VelbetroBoardType boardId, int relayId, int pulseNumber, int period10ms, CancellationToken token = default);

        /// <summary>
        /// Starts an option by pulsing a relay.
        /// </summary>
        /// <param name="boardId"></param>
        /// <param name="relayId"></param>
        /// <param name="period10ms"></param>
        /// <param name="state"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> StartOption(VelbetroBoardType boardId, int relayId, int period10ms, bool state, CancellationToken token = default);

        /// <summary>
        /// Activates or dectivates the coin acceptor.
        /// </summary>
        /// <param name="boardId"></param>
        /// <param name="on"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> ActivateCoinAcceptor(VelbetroBoardType boardId, bool on, CancellationToken token = default);

        /// <summary>
        /// Activates or dectivates the bill validator.
        /// </summary>
        /// <param name="boardId"></param>
        /// <param name="on"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> ActivateBillValidator(VelbetroBoardType boardId, bool on, CancellationToken token = default);

        /// <summary>
        /// Increments the pulse counter on the ServiceId_1 
        /// </summary>
        /// <param name="nbPulsesAmount"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> IncrementCounter(int nbPulsesAmount, CancellationToken token = default);
    }

    /*-----------------------------------------------------------------------------------*/
}
