namespace ServiceUI.Models
{
    /// <summary>
    /// Binds the base parser to the daily counter data and adds no logic of its own.
    /// </summary>
    public class TechCleaningCycleParser : ConfigurationParserBase<TechCleaningCycleData>
    {
    }
}
