using Draveza.Services;

using System.Threading;
using System.Threading.Tasks;

using static draveza.service.client.superIo.SuperIoPaymentClient;

namespace draveza.service.client.superIo
{
    /*---------------------------------------------------------------------------------*/

    public interface ISuperIoPaymentClient : IDravezaServiceClient
    {
		/// <summary>
		/// Asynchrone method to close session
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="token"></param>
		/// <returns></returns>
        public Task CloseAsync(string deviceId, CancellationToken token = default);

		/// <summary>
		/// Asynchrone method to get the limit of amount
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public Task<MinMaxResult> GetMinMaxAmountAsync(string deviceId, CancellationToken token = default);

		/// <summary>
		/// Asynchrone method to get the status
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="token"></param>
		/// <returns></returns> 
		public Task<SuperIoPaymentStatus> GetStatusAsync(string deviceId, CancellationToken token = default);


		/// <summary>
		/// Asynchrone method to open a session with an amount to wish the user is try to insert <br />
		/// The device which request the payment can be specify in the <paramref name="deviceId"/> parameter<br /> 
		/// </summary>
		/// <param name="deviceId">The device which request the payment</param>
		/// <param name="amount">The dezired amount</param>
		/// <param name="token">Cancellation token to cancel the task</param>
		/// <returns></returns>
		public Task OpenAsync(string deviceId, decimal amount, CancellationToken token = default);


		/// <summary>
		/// Asynchrone method to resume the session with a amount to wish the user is trying to insert
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="amount"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public Task<bool> ResumeAsync(string deviceId, decimal amount, CancellationToken token = default);
		
		/// <summary>
		/// Asynchrone method to suspend the session <br />
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public Task<bool> SuspendAsync(string deviceId, CancellationToken token = default);

        /// <summary>
        /// Asynchrone method to wait notification that money was inserted
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<MoneyInsertedEvent> WaitMoneyInsertedAsync(CancellationToken token = default);

        /// <summary>
        /// Asynchrone method to wait notification that the money was refused
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<PaymentRefusedEvent> WaitPaymentRefusedAsync(CancellationToken token = default);
    }

    /*-----------------------------------------------------------------------------------*/
}
