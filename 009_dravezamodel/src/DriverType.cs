using System.Text.Json.Serialization;

namespace draveza.model
{
    /// <summary>
    /// Names are stored in JSON, so renaming a member breaks saved configuration.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum DriverType
    {
        Rs485,
        Relay,
        Fake,
        Velbetro,
        VelbetroMulti,
        Electrolux,
        SuperIo
    }
}
