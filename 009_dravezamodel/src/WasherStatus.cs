using System.Text.Json.Serialization;

namespace draveza.model
{
    /// <summary>
    /// Values run explicitly from 0 to 13; the default value is BusyWithPowerUp, not Free.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum WasherStatus
    {
        BusyWithPowerUp = 0,
        Free = 1,
        BusyWithWash = 2,
        Paused = 3,
        StopContinueMode = 4,
        DoneAndInError = 5,
        DoneDoorNotOpened = 6,
        DownloadingFirmware = 7,
        Menu = 8,
        BusyRestarting = 9,
        FreeWithError = 10,
        DelayedStart = 11,
        ReadyForPayment = 12,
        PaymentReceived = 13
    }
}
