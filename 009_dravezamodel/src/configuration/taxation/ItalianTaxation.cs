namespace draveza.model.configuration.taxation
{
    /// <summary>
    /// Every member is a string with no default, so all four are null until set.
    /// </summary>
    public class ItalianTaxation : DravezaConfigurationModelBase
    {
        public string Period { get; set; }
        public string MachineSerialNumber { get; set; }
        public string MachineModelNumber { get; set; }
        public string VendorName { get; set; }
    }
}
