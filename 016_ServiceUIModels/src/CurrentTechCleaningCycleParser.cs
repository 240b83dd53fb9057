namespace ServiceUI.Models
{
    /// <summary>
    /// Binds the base parser to the running cycles and adds no logic of its own.
    /// </summary>
    public class CurrentTechCleaningCycleParser : ConfigurationParserBase<CurrentTechCleaningCycleData>
    {
    }
}
