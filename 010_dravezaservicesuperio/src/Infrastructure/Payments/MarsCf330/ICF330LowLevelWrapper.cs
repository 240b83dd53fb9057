using MARSLib;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.superio.Infrastructure.Payments.MarsCf330
{
    /// <summary>
    /// Low-level CF330 access. Amounts and capacities here are unsigned integers, not the decimals
    /// used by IPaymentWrapper.
    /// </summary>
    public interface ICF330LowLevelWrapper : IDisposable
    {
        string DeviceId { get; }

        event EventHandler<CashingDoneEventArgs> OnCashingDone;
        event EventHandler OnCashUnitIntroduced;
        event EventHandler<KoEventArgs> OnKO;

        bool GetCashingMultiModal();

        uint GetMaxCashingCapacity();

        uint GetMaxGlobalCashingCapacity();

        uint GetMinCashingCapacity();

        bool GetMultiPhase();

        CashingStatus GetCashingStatus();

        /// <summary>
        /// The cashed total comes back through the out parameter whether AcceptCash is true or
        /// false.
        /// </summary>
        void InhibateCashing(bool AcceptCash, out uint TotalCashedAmount);

        CashingStatus UpdateStatusCashing();

        void ValidateCashing(uint Amount, bool AccessFee, out string Display);

        bool GetSelfRefund();

        Task InitializeAsync(CancellationToken token = default);
    }
}
