// Stand-in for CF330LowLevelWrapper, the driver of the real Mars CF330 coin acceptor (a device that
// can't be had here). It reports no device: opening it fails, its status stays Disabled and a
// payment session cannot start. Compiled into 010 (see its project file): it implements 010's
// interface.
using System;
using System.Threading;
using System.Threading.Tasks;
using MARSLib;

namespace draveza.service.superio.Infrastructure.Payments.MarsCf330
{
    public class CF330LowLevelWrapper : ICF330LowLevelWrapper
    {
        public string DeviceId => "MarsCoin";

        public event EventHandler<CashingDoneEventArgs> OnCashingDone;
        public event EventHandler OnCashUnitIntroduced;
        public event EventHandler<KoEventArgs> OnKO;

        public Task InitializeAsync(CancellationToken token = default) => throw NoDevice();
        public CashingStatus GetCashingStatus() => CashingStatus.CashingStatusDisabled;
        public CashingStatus UpdateStatusCashing() => CashingStatus.CashingStatusDisabled;
        public void ValidateCashing(uint Amount, bool AccessFee, out string Display) => throw NoDevice();
        public void InhibateCashing(bool AcceptCash, out uint TotalCashedAmount) => throw NoDevice();
        public bool GetCashingMultiModal() => false;
        public uint GetMaxCashingCapacity() => 0;
        public uint GetMaxGlobalCashingCapacity() => 0;
        public uint GetMinCashingCapacity() => 0;
        public bool GetMultiPhase() => false;
        public bool GetSelfRefund() => false;
        public void Dispose() { }

        private static Exception NoDevice() => new InvalidOperationException("No CF330 coin acceptor");
    }
}
