using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace draveza.model
{
    /// <summary>
    /// Enumerated type defining the type of machine
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum MachineType
    {
        /// <summary>
        /// Washing machine
        /// </summary>
        [EnumMember(Value = "Washer")]
        Washer,

        /// <summary>
        /// Clothes dryer
        /// </summary>
        [EnumMember(Value = "Dryer")]
        Dryer,

        /// <summary>
        /// Other, with a single program (parking, vending ...)
        /// </summary>
        [EnumMember(Value = "Other")]
        Other,

        /// <summary>
        /// Bottle blower
        /// </summary>
        [EnumMember(Value = "BottleBlower")]
        BottleBlower
    }

}
