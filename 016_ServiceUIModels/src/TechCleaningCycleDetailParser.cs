namespace ServiceUI.Models
{
    /// <summary>
    /// Binds the base parser to the per-cycle log and adds no logic of its own.
    /// </summary>
    public class TechCleaningCycleDetailParser : ConfigurationParserBase<TechCleaningCycleDetailData>
    {
    }
}
