/*
 * Adapts a MARS coin acceptor, reached through an ICF330LowLevelWrapper, to an asynchronous
 * payment interface. Each blocking device call runs on the thread pool through Task.Run. Amounts
 * are converted between decimal currency and whole hundredths. The low-level cashing-done and KO
 * events are subscribed in InitializeAsync and unsubscribed in Dispose, so nothing is received
 * before InitializeAsync runs. Each handler queues its event args and sets an async reset event;
 * the Wait methods await that event and dequeue, and the Listen methods loop over the Wait
 * methods.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using draveza.service.client.superIo;
using draveza.service.superio.Infrastructure.Payments;
using draveza.service.superio.Infrastructure.Payments.MarsCf330;
using MARSLib;
using draveza.toolkit.Notifier;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.Concurrent;
using draveza.model.Payment;

namespace draveza.service.superio.Services.Payment.MarsCf330
{
    public class CoinAcceptorMarsWrapper : ICoinAcceptorMarsWrapper
    {
        /// <summary>
        /// Set by LowLevelWrapper_OnCashingDone only after it enqueues, so the queue is filled
        /// before a waiter is released.
        /// </summary>
        private readonly AsyncAutoResetEvent _moneyInsertedResetEvent = new AsyncAutoResetEvent();
        private readonly AsyncAutoResetEvent _koResetEvent = new AsyncAutoResetEvent();
        /// <summary>
        /// Keeps cashing-done args in arrival order until WaitForMoneyInsertionAsync takes them; a
        /// concurrent queue because the handler enqueues and the wait methods dequeue, possibly on
        /// different threads.
        /// </summary>
        private readonly ConcurrentQueue<CashingDoneEventArgs> _cashingDoneEvents = new ConcurrentQueue<CashingDoneEventArgs>();
        private readonly ConcurrentQueue<KoEventArgs> _koEvents = new ConcurrentQueue<KoEventArgs>();
        private readonly ICF330LowLevelWrapper _lowLevelWrapper;
        private bool disposedValue;

        public string DeviceId
        {
            get
            {
                return _lowLevelWrapper.DeviceId;
            }
        }

        public CoinAcceptorMarsWrapper(ICF330LowLevelWrapper lowLevelWrapper)
        {
            _lowLevelWrapper = lowLevelWrapper;
        }

        /// <summary>
        /// Only CashingStatusReady counts as available; Working, Done, Disabled or Unknow all give
        /// false.
        /// </summary>
        public async Task<bool> IsAvailableAsync(CancellationToken token = default)
        {
            var cas = await Task.Run(() => {
                return _lowLevelWrapper.GetCashingStatus();
            }, token);

            return cas == CashingStatus.CashingStatusReady;
        }

        public async Task<bool> InitializeAsync(CancellationToken token = default)
        {
            // Handlers are attached before the status refresh, so events raised during or after it
            // are queued.
            _lowLevelWrapper.OnCashingDone += this.LowLevelWrapper_OnCashingDone;
            _lowLevelWrapper.OnKO += this.LowLevelWrapper_OnKO;

            var cashingStatus = await Task.Run(() =>
            {
                return _lowLevelWrapper.UpdateStatusCashing();
            }, token);

            return true;
        }

        public async Task<bool> OpenAsync(decimal amount, CancellationToken token = default)
        {
            // Sent to the device in hundredths, so 12.50 becomes 1250.
            var lowLevelAmount = ConvertDecimalToLowLevelAmount(amount);
            await Task.Run(() =>
            {
                string error;
                _lowLevelWrapper.ValidateCashing(lowLevelAmount, false, out error);

            }, token);
            return true;
        }

        /// <summary>
        /// Makes the same InhibateCashing call as SuspendAsync, so to the device the two are
        /// indistinguishable.
        /// </summary>
        public async Task<bool> CloseAsync(CancellationToken token = default)
        {
            await Task.Run(() =>
            {
                uint error;
                _lowLevelWrapper.InhibateCashing(false, out error);
                
            }, token);
            return true;
        }
        
        public async Task<bool> SuspendAsync(CancellationToken token = default)
        {
            await Task.Run(() =>
            {
                uint error;
                _lowLevelWrapper.InhibateCashing(false, out error);
                    
            }, token);
            return true;
        }

        /// <summary>
        /// Repeats the ValidateCashing call of OpenAsync with the new amount, converted the same
        /// way.
        /// </summary>
        public async Task<bool> ResumeAsync(decimal newAmount, CancellationToken token = default)
        {
            var lowLevelAmount = ConvertDecimalToLowLevelAmount(newAmount);
            await Task.Run(() =>
            {
                string error;
                _lowLevelWrapper.ValidateCashing(lowLevelAmount, false, out error);

            }, token);

            return true;
        }

        public async Task<EPaymentStatus> GetStatusAsync(CancellationToken token = default)
        {
            var status = await Task.Run(() =>
            {
                return _lowLevelWrapper.GetCashingStatus();
            }, token);

            return ConvertCashingStatusToPaymentStatus(status);
        }

        /// <summary>
        /// Two device reads run one after the other; each result comes back in hundredths, so 500
        /// becomes 5.
        /// </summary>
        public async Task<MinMaxResult> GetMinMaxAmountAsync(CancellationToken token = default)
        {
            uint minLowLevel = await Task.Run(() =>
                {
                    return _lowLevelWrapper.GetMinCashingCapacity();
                }, token);

            uint maxLowLevel = await Task.Run(() =>
                {
                    return _lowLevelWrapper.GetMaxCashingCapacity();
                }, token);
    

            var min = ConvertLowLevelAmountToDecimal(minLowLevel);
            var max = ConvertLowLevelAmountToDecimal(maxLowLevel);

            return new MinMaxResult(min, max);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs on whatever thread raises the device event; the enqueue comes before Set so a
        /// released waiter finds the entry.
        /// </summary>
        private void LowLevelWrapper_OnCashingDone(object sender, CashingDoneEventArgs e)
        {
            _cashingDoneEvents.Enqueue(e);
            _moneyInsertedResetEvent.Set();
        }

        private void LowLevelWrapper_OnKO(object sender, KoEventArgs e)
        {
            _koEvents.Enqueue(e);
            _koResetEvent.Set();
        }

        /// <summary>
        /// Always throws NotSupportedException, so callers must not rely on refunds through this
        /// device.
        /// </summary>
        public Task<bool> RefundAsync(decimal amount, CancellationToken token = default)
        {
            throw new System.NotSupportedException("Cannot refund Mars coin acceptor");
        }

        /// <summary>
        /// Returns the oldest queued args; the result is null if TryDequeue finds the queue empty,
        /// which ListenMoneyInsertionAsync skips.
        /// </summary>
        public async Task<CashingDoneEventArgs> WaitForMoneyInsertionAsync(CancellationToken token = default)
        {
            await _moneyInsertedResetEvent.WaitAsync(token);
            _cashingDoneEvents.TryDequeue(out var cashingDoneEventArgs);
            // Events raised before this wait share one signal: it is given again for those left.
            if (!_cashingDoneEvents.IsEmpty)
            {
                _moneyInsertedResetEvent.Set();
            }

            return cashingDoneEventArgs;
        }

        /// <summary>
        /// Yields each non-null result of WaitForMoneyInsertionAsync until the token is cancelled;
        /// [EnumeratorCancellation] lets a token passed through WithCancellation reach this loop.
        /// </summary>
        public async IAsyncEnumerable<CashingDoneEventArgs> ListenMoneyInsertionAsync([EnumeratorCancellation] CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                var eArgs = await this.WaitForMoneyInsertionAsync(token);
                if (eArgs != null)
                {
                    yield return eArgs;
                }
            }
        }

        /// <summary>
        /// Same queue-and-signal pattern as WaitForMoneyInsertionAsync, applied to KO events.
        /// </summary>
        public async Task<KoEventArgs> WaitKoAsync(CancellationToken token = default)
        {
            await _koResetEvent.WaitAsync(token);
            _koEvents.TryDequeue(out var koEventArgs);
            if (!_koEvents.IsEmpty)
            {
                _koResetEvent.Set();
            }

            return koEventArgs;
        }

        /// <summary>
        /// KO counterpart of ListenMoneyInsertionAsync: loops over WaitKoAsync and skips null
        /// results.
        /// </summary>
        public async IAsyncEnumerable<KoEventArgs> ListenKoAsync([EnumeratorCancellation] CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                var eArgs = await this.WaitKoAsync(token);
                if (eArgs != null)
                {
                    yield return eArgs;
                }
            }
        }

        /// <summary>
        /// disposedValue makes repeated calls do nothing; disposal only detaches the handlers, so
        /// events already queued stay available but no new ones arrive.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _lowLevelWrapper.OnCashingDone -= this.LowLevelWrapper_OnCashingDone;
                    _lowLevelWrapper.OnKO -= this.LowLevelWrapper_OnKO;
                }

                disposedValue = true;
            }
        }

        private static uint ConvertDecimalToLowLevelAmount(decimal amount)
        {
            // The cast drops anything below a hundredth: 12.345 gives 1234.5, which becomes 1234.
            var lowLevelAmount = (uint)(amount * 100);
            return lowLevelAmount;
        }

        private static decimal ConvertLowLevelAmountToDecimal(uint lowLevelAmount)
        {
            // Decimal division keeps the result exact: 1250 becomes 12.5.
            var amount = ((decimal)lowLevelAmount) / 100;
            return amount;
        }

        private static EPaymentStatus ConvertCashingStatusToPaymentStatus(CashingStatus paymentStatus)
        {
            switch (paymentStatus)
            {
                case CashingStatus.CashingStatusDisabled:
                    return EPaymentStatus.Unavailable;
                case CashingStatus.CashingStatusUnknow:
                    return EPaymentStatus.None;
                case CashingStatus.CashingStatusReady:
                    return EPaymentStatus.Initialized;
                case CashingStatus.CashingStatusWorking:
                    return EPaymentStatus.Opened;
                case CashingStatus.CashingStatusDone:
                    return EPaymentStatus.Closed;
                // Any status not listed above maps to None rather than throwing.
                default:
                    return EPaymentStatus.None;
            }
        }
    }
}
