using System.Text.Json.Serialization;

namespace draveza.model
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum DoorState
    {
        /// <summary>
        /// Because Unknown is -1, Open is 0 and Closed is 1.
        /// </summary>
        Unknown = -1,
        Open,
        Closed
    }
}
