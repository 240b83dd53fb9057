namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Root bound from the Simulator section; any service section missing from configuration stays
    /// null.
    /// </summary>
    public class SimulatorOptions
    {
        public HardwareOptions Hardware { get; set; }
        public HotfolderOptions Hotfolder { get; set; }
        public PaymentOptions Payment { get; set; }
        public StatisticsOptions Statistics { get; set; }
        public TelemetryOptions Telemetry { get; set; }
        public ReceiptOptions Receipt { get; set; }
        public MarketingOptions Marketing { get; set; }
    }
}
