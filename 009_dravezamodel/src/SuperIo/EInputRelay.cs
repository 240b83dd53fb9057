using System.Text.Json.Serialization;

namespace draveza.model.SuperIo
{
    /// <summary>
    /// Read and written by name, but numeric values follow member order and shift if members are
    /// inserted.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum EInputRelay
    {
        Pwr1,
        Pwr2,
        Stacker,
        CashValue,
        GlobalStatus,
        DoorSw,
        ECShutter,
        PowerLineDflt,
        ConsoleInput,
        PresenceSensor,
        CamPos,
        TopDoor,
        BotLeftDoor,
        BotRightDoor,
        Pwr12VCam,
        Sw1,
        Sw2,
        Sw3,
        Sw4,
        SwGnd1,
        SwGnd2,
        SwGnd3,
        SwGnd4,
        SwGnd5,
        SwGnd6,
        SwGnd7,
        SwGnd8,
        SwGnd9
    }
}
