using draveza.model.Telemetry;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{
    /*-----------------------------------------------------------------------------------*/

    /// <summary>
    /// Delegate to handle order creation event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public delegate void OnRemoteOrderCreated(object sender, RemoteOrderCreatedEventArgs args);

    /// <summary>
    /// Telemetry service client declaration.
    /// </summary>
    public interface ITelemetryClient : IDravezaServiceClient, draveza.toolkit.controllers.IBoController
    {
        /*-------------------------------------------------------------------------------*/
        /// <summary>
        /// Event raised when remote client created a new order
        /// </summary>
        public event OnRemoteOrderCreated RemoteOrderCreated;

        /*-------------------------------------------------------------------------------*/
        /// <summary>
        /// Pauses the telemetry clients. Doesn't send logs anymore.
        /// </summary>
        /// <param name="token">task cancellation token</param> 
        /// <returns>the result of the action</returns>
        public Task<bool> Pause(CancellationToken token = default);

        /// <summary>
        /// Resumes the telemetry clients.
        /// </summary>
        /// <param name="token">task cancellation token</param> 
        /// <returns>the result of the action</returns>
        public Task<bool> Resume(CancellationToken token = default);

        /// <summary>
        /// Tells if the telemetry client is currently paused
        /// </summary>
        /// <param name="token">task cancellation token</param> 
        /// <returns>if the client is paused</returns>
        public Task<bool> IsPaused(CancellationToken token = default);

        /// <summary>
        /// Validates the remote order
        /// </summary>
        /// <param name="orderId">the id of the order to validate</param>
        /// <param name="token">task cancellation token</param> 
        /// <returns>the result of the action, true if the order is correctly validated</returns>
        public Task<bool> ValidateOrder(int orderId, CancellationToken token = default);

        /// <summary>
        /// Pushes the Action data to the Telemetry server.
        /// </summary>
        /// <param name="action">the action we try to log</param>
        /// <param name="token">task cancellation token</param> 
        /// <returns>true if the action is correctly logged</returns>
        public Task<bool> CreateAction(ActionData action, CancellationToken token = default);

        /// <summary>
        /// Gets the last valid remote order in DB
        /// </summary>
        /// <param name="token">task cancellation token</param> 
        /// <returns>the last order we found</returns>
        public Task<RemoteOrder> GetLastRemoteOrder(CancellationToken token = default);

        /// <summary>
        /// Get a voucher by its id
        /// </summary>
        /// <param name="code">the id we want to get</param>
        /// <param name="token">task cancellation token</param> 
        /// <returns>a BoVoucher if exits in DB</returns>
        public Task<BoVoucher> GetVoucher(string code, CancellationToken token = default);

        /// <summary>
        /// Sets a voucher as burned
        /// </summary>
        /// <param name="code">the voucher code to burn</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>an awaitable task</returns>
        public Task BurnVoucher(string code, CancellationToken token = default);

        /// <summary>
        /// Calls the newsletter POST API for this washing center
        /// </summary>
        /// <param name="mail">the mail to subscribe to the newsletter</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>awaitable task</returns>
        public Task NewsletterSubscribe(string mail, CancellationToken token = default);
    }

    /*-----------------------------------------------------------------------------------*/
}
