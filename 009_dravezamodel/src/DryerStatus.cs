using System.Text.Json.Serialization;

namespace draveza.model
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum DryerStatus
    {
        Free = 0,
        /// <summary>
        /// Values jump here: 200 to 202 follow, then 210 to 213 below.
        /// </summary>
        MachineInMenuMode = 200,
        MachineIsRunning,
        IllegalProgramSelected,
        NoError = 210,
        IllegalProgram,
        WrongPaymentMethod,
        NotFree
    }
}
