using System;
using System.Threading;
using System.Threading.Tasks;
using MARSLib;

namespace draveza.service.superio.Infrastructure.Payments.MarsCf330
{
    /// <summary>
    /// Simulated CF330 coin acceptor, chosen by IoBoardManagerConf:FakeCF330. Each session opened by
    /// ValidateCashing is paid in full InsertionDelayMs later: the acceptor then raises
    /// OnCashUnitIntroduced and OnCashingDone, and its status goes from Working to Done.
    /// InhibateCashing ends the session and gives the cashed total; a session ended before it was
    /// paid raises OnKO with what was cashed. Amounts are in cents.
    /// </summary>
    public class FakeCF330LowLevelWrapper : ICF330LowLevelWrapper
    {
        /// <summary>
        /// A session is paid 2000 ms after ValidateCashing.
        /// </summary>
        private const int InsertionDelayMs = 2000;
        private const uint MinCapacity = 10;
        private const uint MaxCapacity = 5000;

        /// <summary>
        /// Guards _status, _cashed and _session, which the caller's thread and InsertAsync's
        /// continuation both change.
        /// </summary>
        private readonly object _lock = new object();
        private CashingStatus _status = CashingStatus.CashingStatusDisabled;
        private uint _cashed;
        private CancellationTokenSource _session;

        public string DeviceId => "MarsCoin";

        public event EventHandler<CashingDoneEventArgs> OnCashingDone;
        public event EventHandler OnCashUnitIntroduced;
        public event EventHandler<KoEventArgs> OnKO;

        /// <summary>
        /// No device to open: the status is Ready at once.
        /// </summary>
        public Task InitializeAsync(CancellationToken token = default)
        {
            _status = CashingStatus.CashingStatusReady;
            return Task.CompletedTask;
        }

        public CashingStatus GetCashingStatus() => _status;

        public CashingStatus UpdateStatusCashing() => _status;

        public void ValidateCashing(uint Amount, bool AccessFee, out string Display)
        {
            Display = string.Empty;
            // One token source per session, so a late InsertAsync of an earlier session sees its
            // own cancelled token.
            CancellationTokenSource session = new CancellationTokenSource();
            lock (_lock)
            {
                // Opening a session cancels one still running and resets the cashed total to 0.
                _session?.Cancel();
                _session = session;
                _cashed = 0;
                _status = CashingStatus.CashingStatusWorking;
            }
            // Not awaited: ValidateCashing returns at once and payment arrives on another thread.
            _ = InsertAsync(Amount, session.Token);
        }

        public void InhibateCashing(bool AcceptCash, out uint TotalCashedAmount)
        {
            bool unpaid;
            lock (_lock)
            {
                _session?.Cancel();
                _session = null;
                TotalCashedAmount = _cashed;
                // Only a session still Working, not yet paid, counts as unpaid.
                unpaid = _status == CashingStatus.CashingStatusWorking;
                _cashed = 0;
                _status = CashingStatus.CashingStatusReady;
            }
            if (unpaid)
            {
                // Cents to units for the event: 250 cents gives 2.50.
                OnKO?.Invoke(this, new KoEventArgs(DeviceId, TotalCashedAmount / 100m));
            }
        }

        /// <summary>
        /// Capacities in cents: 10 to 5000, i.e. 0.10 to 50.00.
        /// </summary>
        public uint GetMinCashingCapacity() => MinCapacity;

        public uint GetMaxCashingCapacity() => MaxCapacity;

        public uint GetMaxGlobalCashingCapacity() => MaxCapacity;

        public bool GetCashingMultiModal() => false;

        public bool GetMultiPhase() => false;

        public bool GetSelfRefund() => false;

        public void Dispose()
        {
            lock (_lock)
            {
                _session?.Cancel();
            }
        }

        private async Task InsertAsync(uint amount, CancellationToken token)
        {
            try
            {
                await Task.Delay(InsertionDelayMs, token);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            lock (_lock)
            {
                // A cancel can land between the delay's end and taking the lock; without this
                // check a cancelled session would turn Done.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                _cashed = amount;
                _status = CashingStatus.CashingStatusDone;
            }
            // Events are raised outside the lock, so handlers never run while it is held.
            OnCashUnitIntroduced?.Invoke(this, EventArgs.Empty);
            OnCashingDone?.Invoke(this, new CashingDoneEventArgs(DeviceId, amount / 100m));
        }
    }
}
