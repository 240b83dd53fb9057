using System;

namespace draveza.service.superio.Infrastructure.Payments
{
    /// <summary>
    /// A payment device took the whole amount asked. Amount is in currency units (2.50), not cents.
    /// </summary>
    public class CashingDoneEventArgs : EventArgs
    {
        public CashingDoneEventArgs(string deviceId, decimal amount)
        {
            DeviceId = deviceId;
            Amount = amount;
        }

        public string DeviceId { get; }
        public decimal Amount { get; }
    }

    /// <summary>
    /// A payment session ended before the amount asked was taken. CashedAmount is what was taken,
    /// in currency units.
    /// </summary>
    public class KoEventArgs : EventArgs
    {
        public KoEventArgs(string deviceId, decimal cashedAmount)
        {
            DeviceId = deviceId;
            CashedAmount = cashedAmount;
        }

        public string DeviceId { get; }
        public decimal CashedAmount { get; }
    }
}
