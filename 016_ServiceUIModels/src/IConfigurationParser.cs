namespace ServiceUI.Models
{
    /// <summary>
    /// Open and Save report failure through their bool result.
    /// </summary>
    public interface IConfigurationParser<T> where T : IConfiguration
    {
        T Data { get; }

        string ConfigurationFilePath { get; }

        bool Save();

        bool Open(string configurationFilePath);
    }
}
