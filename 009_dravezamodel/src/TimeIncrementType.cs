using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace draveza.model
{
    /// <summary>
    /// Types of methods used to increment time
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum TimeIncrementType
    {
        /// <summary>
        /// Increment by pulses, simulating % actived during a given period
        /// </summary>
        [EnumMember(Value = "Pulse")]
        Pulse,

        /// <summary>
        /// Increment by sending ghost coins, putting  money and select over again...
        /// </summary>
        [EnumMember(Value = "Coin")]
        Coin
    }
}
