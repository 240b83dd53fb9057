using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace draveza.model
{
    /// <summary>
    /// Values read and write as member names, which match the EnumMember values.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum LaundryMachineType
    {
        [EnumMember(Value = "Washer")]
        Washer,
        [EnumMember(Value = "Dryer")]
        Dryer
    }
}
