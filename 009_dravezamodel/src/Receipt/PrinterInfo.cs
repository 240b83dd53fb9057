namespace draveza.model.Receipt
{
    /// <summary>
    /// Both members are free text, and nothing here checks their format.
    /// </summary>
    public class PrinterInfo
    {
        public string Name { get; set; }
        public string Port { get; set; }
    }
}
