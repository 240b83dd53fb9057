using System.Collections.Generic;

namespace draveza.model.Payment
{
    public class PaymentDevices
    {
        public string Name { get; set; }
        /// <summary>
        /// Starts empty, so an entry with only a Name enumerates no devices.
        /// </summary>
        public IList<PaymentDeviceInfo> DevicesInfo { get; set; } = new List<PaymentDeviceInfo>();
    }

    public class PaymentDeviceInfo
    {
        public string DeviceId { get; set; }
        public bool Used { get; set; }
    }
}
