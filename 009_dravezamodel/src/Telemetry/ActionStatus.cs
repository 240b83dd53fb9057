using System.Text.Json.Serialization;

namespace draveza.model.Telemetry
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ActionStatus
    {
        Building,
        Preparing,
        Ready,
        Done,
        Aborted,
        Error,
        /// <summary>
        /// Unknown is last, so a default ActionStatus is Building, not Unknown.
        /// </summary>
        Unknown
    }
}
