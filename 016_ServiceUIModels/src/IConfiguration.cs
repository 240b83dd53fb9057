namespace ServiceUI.Models
{
    /// <summary>
    /// Marks the data classes that a <see cref="ConfigurationParserBase{T}"/> opens and saves.
    /// </summary>
    public interface IConfiguration
    {
    }
}
