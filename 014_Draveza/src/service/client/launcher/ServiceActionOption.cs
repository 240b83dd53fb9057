namespace draveza.service.client.launcher
{
    /// <summary>
    /// As a positional record, two options with the same flag compare equal.
    /// </summary>
    public record ServiceActionOption(bool DoOnStartupServices);
}
