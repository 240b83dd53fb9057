using System.Text.Json.Serialization;

namespace draveza.model
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum HardwareStatus
    {
        /// <summary>
        /// Unknown comes first, so a default HardwareStatus reads as Unknown.
        /// </summary>
        Unknown,
        Free,
        Busy,
        Error
    }
}
