namespace ServiceUI.Models.Configuration
{
    /// <summary>
    /// Every simulator switch defaults to false when it is left unset.
    /// </summary>
    public class SimulatorOpt
    {
        public bool StatisticsSimulator { get; set; }
        public bool HotFolderSimulator { get; set; }
        public bool PaymentSimulator { get; set; }
        public bool ReceiptSimulator { get; set; }
        public bool TelemetrySimulator { get; set; }
        public bool HardwareSimulator { get; set; }
        public bool UiSimulator { get; set; }
    }

}
