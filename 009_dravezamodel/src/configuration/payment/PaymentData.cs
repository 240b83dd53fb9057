using draveza.model.Payment;
using System.Collections.Generic;

namespace draveza.model.configuration.payment
{
    public class PaymentData : DravezaConfigurationModelBase
    {
        /// <summary>
        /// This is the only constructor, and it always starts Devices as an empty list. LogLevel is
        /// text here, unlike the int LogLevel in Global.
        /// </summary>
        public PaymentData(string logLevel, bool disablePrinter)
        {
            LogLevel = logLevel;
            DisablePrinter = disablePrinter;
            Devices = new List<DeviceData>();
        }

        public string LogLevel { get; set; }
        public bool DisablePrinter { get; set; }
        public List<DeviceData> Devices { get; set; }
    }

    public class DeviceData
    {
        public DeviceData() { }
        public DeviceData(string deviceId, bool active, bool disabled, EPaymentType type)
        {
            DeviceId = deviceId;
            Active = active;
            Disabled = disabled;
            Type = type;
        }

        public string DeviceId { get; set; }
        public bool Active { get; set; }
        public bool Disabled { get; set; }
        public EPaymentType Type { get; set; }
    }
}
