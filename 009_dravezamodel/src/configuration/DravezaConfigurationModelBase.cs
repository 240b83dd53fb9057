namespace draveza.model.configuration
{
    /// <summary>
    /// Base of the configuration documents. FileVersion is the only member they share.
    /// </summary>
    public abstract class DravezaConfigurationModelBase
    {
        public string FileVersion { get; set; }
    }
}
