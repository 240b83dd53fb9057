using System.Text.Json.Serialization;

namespace draveza.model.Telemetry
{
    /// <summary>
    /// Remote action kinds travel by name in JSON, so renaming one breaks the exchanged messages.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ActionType
    {
        Reboot,
        Lock,
        ChangeTpeConfiguration,
        RefreshStatus,
        PatchInstallation,
        ImagesChange,
        PriceChange,
        FinancialStatus,
        Catalog,
        Test
    }
}
