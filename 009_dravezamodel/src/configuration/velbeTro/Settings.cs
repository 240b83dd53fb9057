using System.Text.Json.Serialization;

namespace draveza.model.configuration.velbeTro
{
    /// <summary>
    /// When the JSON omits ProtocolLogLevel, it defaults to None, the first member.
    /// </summary>
    public enum VelbeTroLogLevel
    {
        None,
        Debug,
        Message,
        Error
    }
    public class Settings
    {
        public string Device { get; set; }
        public int BaudRate { get; set; }
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public VelbeTroLogLevel ProtocolLogLevel { get; set; }
        /// <summary>
        /// This is a free string, while ProtocolLogLevel must match a VelbeTroLogLevel name.
        /// </summary>
        public string ServiceLogLevel { get; set; }
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public Velbetro.VelbetroBoardType PrimaryBoard { get; set; }
    }
}
