using System;
using draveza.model.Payment;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using draveza.model.configuration.payment;

namespace draveza.service.client
{
    /*-----------------------------------------------------------------------------------*/

    /// <summary>
    /// Delegate: event money inserted
    /// </summary>
    /// <param name="paymentType">Payment type: type of payment</param>
    /// <param name="deviceId">Device id: id of the device</param>
    /// <param name="amount">Count: amount</param>
    public delegate void OnMoneyInsertedHandler(EPaymentType paymentType, string deviceId, decimal amount);

    /// <summary>
    /// Delegate: event changement of status
    /// </summary>
    /// <param name="status">status : "not ready" = 1, "ready" = 2 </param>
    public delegate void OnStatusChangedHandler(EPaymentStatus status);

    /// <summary>
    /// Delegate: event message
    /// </summary>
    /// <param name="paymentType">Payment type: type of payment</param>
    /// <param name="deviceId">Device id: id of the device</param>
    /// <param name="message">Message: message received</param>
    public delegate void OnMessageReceivedHandler(EPaymentType paymentType, string deviceId, string message);

    /// <summary>
    /// Delegate: payment refused
    /// </summary>
    /// <param name="paymentType">Type of device that refused</param>
    /// <param name="deviceId">Id of the device</param>
    public delegate void OnPaymentRefusedHandler(EPaymentType paymentType, string deviceId);
    /*-------------------------------------------------------------------------------*/


    /// <summary>
    /// Payment service client declaration.
    /// </summary>
    public interface IPaymentClient : IDravezaServiceClient
    {

        /// <summary>
        /// Define the event when money is inserted.
        /// </summary>
        public event OnMoneyInsertedHandler OnMoneyInsertedEvent;

        /// <summary>
        /// Define the event when status change.
        /// </summary>
        public event OnStatusChangedHandler OnStatusChangedEvent;

        /// <summary>
        /// Define the event when message received.
        /// </summary>
        public event OnMessageReceivedHandler OnMessageReceivedEvent;

        /// <summary>
        /// Define the event when payment is refused
        /// </summary>

        public event OnPaymentRefusedHandler OnPaymentRefusedEvent;

        /// <summary>
        /// Opens a new session 
        /// </summary>
        /// <param name="amount">Amount to insert</param>
        /// <param name="paymentTypes">List of payment types</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if a new session was open</returns>
        public Task<bool> OpenSession(decimal amount, List<EPaymentType> paymentTypes, CancellationToken token = default);

        /// <summary>
        /// Closes the current session and acknowledge session
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if the session was succesfully closed</returns>
        public Task<bool> CloseSession(CancellationToken token = default);

        /// <summary>
        /// Closes the current sesssion and does not acknowledge session
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if the session was successfully suspend</returns>
        public Task<bool> SuspendSession(CancellationToken token = default);

        /// <summary>
        /// Will re-init unavailable devices. For example if you have a Sure pay and a CB device and only the Sure pay was
        /// initialized correctly when later the cb device appears it can be reinitialized.
        /// </summary>
        /// <param name="initCB">True if lanecard device should be initialized</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if everything complete successfully</returns>
        public Task<bool> ReInitializeUnavailableDevices(bool initCB, CancellationToken token = default);

        /// <summary>
        /// Will re-init unavailable devices. For example if you have a Sure pay and a CB device and only the Sure pay was
        /// initialized correctly when later the cb device appears it can be reinitialized.
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if the devices were successfully reinitialized</returns>
        public Task<bool> ReInitializeUnavailableDevices(CancellationToken token = default);

        /// <summary>
        /// Resumes the currenlty Suspended session
        /// </summary>
        /// <param name="amount">Amount to resume</param>
        /// <param name="paymentTypes">List of payment types</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if the session was correctly Resumed</returns>
        public Task<bool> ResumeSession(decimal amount, List<EPaymentType> paymentTypes, CancellationToken token = default);

        /// <summary>
        /// Refund the customer during a running session
        /// </summary>
        /// <param name="amount">Amount to send back</param>
        /// <param name="token">task cancellation token</param> 
        /// <returns>True if the session was correctly refunded</returns>
        public Task<bool> RefundSession(decimal amount, CancellationToken token = default);

        /// <summary>
        /// Gets the inserted amount
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>the amount inserted</returns>
        public Task<decimal> GetInsertedAmount(CancellationToken token = default);

        /// <summary>
        /// Gets the configured payment devices on the Payment Service
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>the configured payment devices</returns>
        public Task<IList<DeviceData>> GetConfiguredPaymentDevices(CancellationToken token = default);

        /// <summary>
        /// Gets the currently available payment devices
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>the list of currently available devices</returns>
        public Task<List<EPaymentType>> GetAvailablePaymentDevices(CancellationToken token = default);

        /// <summary>
        /// Set the language of the paymentService
        /// </summary>
        /// <param name="language">the language to set</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>awaitable task</returns>
        public Task SetLanguage(string language, CancellationToken token = default);

        /// <summary>
        /// Sends info to the payment service display
        /// </summary>
        /// <param name="infos">the info to send</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>awaitable task</returns>
        public Task SendInfo(string infos, CancellationToken token = default);

        /// <summary>
        /// Gets the min and max amount for the chosen device
        /// </summary>
        /// <param name="paymentType">the type of device to check</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>the min and max amounts</returns>
        public Task<(decimal minAmount, decimal maxAmount)> GetMinMaxAmount(EPaymentType paymentType, CancellationToken token = default);

        /// <summary>
        /// Gets the current status of the Payment Service
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>the current status</returns>
        public Task<EPaymentStatus> GetStatus(CancellationToken token = default);

        /// <summary>
        /// Gets if the device needs internet
        /// </summary>
        /// <param name="paymentType">the device to check</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if the device is internet needing</returns>
        public Task<bool> IsInternetNeeded(EPaymentType paymentType, CancellationToken token = default);

        /// <summary>
        /// Checks if a cb device didn't return some ticket, if so the amount has then been sent back to the user. If false we must trigger a 
        /// cb transaction
        /// </summary>
        /// <param name="paymentTypes">List of payment types</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if the cb server hasn't returned the ticket</returns>
        public Task<bool> AskIfTicketMissing(List<EPaymentType> paymentTypes, CancellationToken token = default);

        /// <summary>
        /// Gets the total paiment the Payment Service has done
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>the total amount</returns>
        public Task<decimal> GetTotalCounterValue(CancellationToken token = default);

        /// <summary>
        /// Gets the value of the device internal counter
        /// </summary>
        /// <param name="paymentType">the device to check</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>the amount to return</returns>
        public Task<decimal> GetCounterValue(EPaymentType paymentType, CancellationToken token = default);

        /// <summary>
        /// Sets the counter value of the given device
        /// </summary>
        /// <param name="paymentType">the device to setup</param>
        /// <param name="value">the value to set</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if value correctly set</returns>
        public Task<bool> SetCounterValue(EPaymentType paymentType, decimal value, CancellationToken token = default);

        /// <summary>
        /// Disables the counter for one session
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if the counter disabling was correctly taken into account</returns>
        public Task<bool> DisableCounterForOneSession(CancellationToken token = default);

        /// <summary>
        /// Gets the device infos
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>the list of devices</returns>
        public Task<IList<PaymentDevices>> GetDevices(CancellationToken token = default);

        /// <summary>
        /// Checks if the remote service is alive
        /// </summary>
        /// <param name="token">task cancellation token</param>
        /// <returns>alive status</returns>
        public Task<bool> IsAlive(CancellationToken token = default);

		/// <summary>
		/// Gets if refund is possible
		/// </summary>
		/// <param name="token">task cancellation token</param>
		/// <returns>true if device are able to refund</returns>
		public Task<bool> CanRefund(CancellationToken token = default);

		/// <summary>
		/// determine if the current fund is refundable (if the central can accept refund with the session)
		/// </summary> 
		/// <param name="token">task cancellation token</param>
		/// <returns>true if refund with refund devices are possible</returns>
		public Task<bool> CanSessionBeClosed(CancellationToken token = default);
	}

    /*-------------------------------------------------------------------------------*/
}
/*---------------------------------------------------------------------------------------*/
