namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Adds nothing; statistics uses only the shared connection and availability settings.
    /// </summary>
    public class StatisticsOptions: ServiceBaseOptions
    {
    }
}
