namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Printer and output flags added to the shared connection settings.
    /// </summary>
    public class ReceiptOptions:ServiceBaseOptions
    {
        public bool IsPrinterAvailable { get; set; }
        public bool CanOutputAsync { get; set; }
    }
}
