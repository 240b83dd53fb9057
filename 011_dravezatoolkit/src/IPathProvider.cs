namespace draveza.toolkit;

/// <summary>
/// Settable locations of the root folder and its app, configuration, data, static and tools
/// folders.
/// </summary>
public interface IPathProvider
{
    public string Root { get; set; }
    public string DravezaApp { get; set; }
    public string DravezaConfiguration { get; set; }
    public string DravezaData { get; set; }
    public string DravezaStatic { get; set; }
    public string DravezaTools { get; set; }
}
