using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;

namespace draveza.model.configuration.receipt
{
    /// <summary>
    /// DisabledPlugins and Settings have no initializer and are null when missing from the file.
    /// </summary>
    public class ReceiptStaticConfiguration : DravezaConfigurationModelBase
    {
        public AvailabilityType Availability { get; set; }
        public ComType Com { get; set; }
        public Settings Settings { get; set; }
        public bool CouponEnabled { get; set; }
        public List<string> DisabledPlugins { get; set; }
        public string SelectedPrinter { get; set; }
    }

    public class AvailabilityType
    {
        public bool UseFakePrinter { get; set; }
        public bool AlwaysPaper { get; set; }
    }

    public class ComType
    {
        /// <summary>
        /// The DefaultValue attribute matches the initializer, so serializers that honour it treat
        /// -1 as the default.
        /// </summary>
        [DefaultValue(-1)]
        public int PortNumber { get; set; } = -1;

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public StopBits ComStopBits { get; set; }
        public Parity ComParity { get; set; }
        public bool DetectPrinter { get; set; }
    }

    public class Settings
    {
        public ReceiptFormat ReceiptFormat { get; set; }
    }

    public class ReceiptFormat
    {
        public string Header { get; set; }
        public string Footer { get; set; }
        public string VATRate { get; set; }
        public string DateFormat { get; set; }
    }
}
