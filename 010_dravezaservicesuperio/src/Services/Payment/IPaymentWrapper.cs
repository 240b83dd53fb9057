using draveza.model.Payment;
using draveza.service.client.superIo;
using draveza.service.superio.Infrastructure.Payments;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.superio.Services.Payment
{
    /// <summary>
    /// One payment device. DeviceId is the key that requests are routed by and that every emitted
    /// event is tagged with.
    /// </summary>
    public interface IPaymentWrapper : IDisposable
    {
        #region Properties
        public string DeviceId { get; }
        #endregion Properties

        #region Commands
        Task<bool> CloseAsync(CancellationToken token = default);
        Task<MinMaxResult> GetMinMaxAmountAsync(CancellationToken token = default);
        Task<EPaymentStatus> GetStatusAsync(CancellationToken token = default);
        Task<bool> InitializeAsync(CancellationToken token = default);
        Task<bool> IsAvailableAsync(CancellationToken token = default);
        /// <summary>
        /// Amounts are decimal at this level, unlike the unsigned integers of the low-level CF330
        /// interface.
        /// </summary>
        Task<bool> OpenAsync(decimal amount, CancellationToken token = default);
        Task<bool> ResumeAsync(decimal newAmount, CancellationToken token = default);
        Task<bool> SuspendAsync(CancellationToken token = default);
        Task<bool> RefundAsync(decimal amount, CancellationToken token = default);
        #endregion Commands

        #region Waiters
        /// <summary>
        /// Waiters complete with a single event. Pullers yield a sequence, which the gRPC listeners
        /// read until their token is cancelled.
        /// </summary>
        Task<CashingDoneEventArgs> WaitForMoneyInsertionAsync(CancellationToken token = default);
        Task<KoEventArgs> WaitKoAsync(CancellationToken token = default);
        #endregion Waiters

        #region Pullers
        IAsyncEnumerable<CashingDoneEventArgs> ListenMoneyInsertionAsync(CancellationToken token);
        IAsyncEnumerable<KoEventArgs> ListenKoAsync(CancellationToken token);
        #endregion Pullers
    }
}
