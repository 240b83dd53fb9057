using System.Text.Json.Serialization;

namespace draveza.model.SuperIo
{
    /// <summary>
    /// Read and written by name; numeric values depend on member order.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum EOutputRelay
    {
        OpenShutter,
        CloseShutter,
        PulsePhotoCounter,
        PulseMoneyCounter,
        PulseCdCounter,
        EnableCoinValidator,
        DisableCoinValidator,
        ConnectDevice,
        DisconnetDevice,
        PullStacker,
        EnableWatchDog,
        DisableWatchDog,
        RefreshWatchDog,
        SendMBDCom,
        UseMotor,
        SwCam,
        SwFlashCapacitor,
        SwFrontLight,
        SwWhiteBackLight,
        SwBlueLight,
        SwHalogen,
        SwMonitor,
        SwCamLed,
        MoveCam,
        SwDepLights,
        SwGreenIndicator,
        SwRedIndicator,
        SwDocReaderLed,
        SwSignPadLed,
        SwFpsScannerLed,
        SwAllUsbHubs,
        SwTopLight,
        SwUsbLed,
        /// <summary>
        /// Pwr12VCam, Pwr1 and Pwr2 share names with EInputRelay but not values: here 33 to 35,
        /// there 14, 0 and 1.
        /// </summary>
        Pwr12VCam,
        Pwr1,
        Pwr2,
        S1,
        S2,
        S3,
        S4,
        D5,
        D6,
        D7,
        D8,
        ExtLed1,
        ExtLed2,
        RStat1,
        RStat2,
        RStat3,
        Ext1,
        Ext2,
        Ext3,
        StatusPollingPeriodTime,
        CmdSendingPeriodTime
    }

}
