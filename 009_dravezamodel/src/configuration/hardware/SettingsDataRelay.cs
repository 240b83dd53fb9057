namespace draveza.model.configuration.hardware
{
    public class SettingsDataRelay
    {
        /// <summary>
        /// BaudRate is zero when omitted, and nothing here supplies another value.
        /// </summary>
        public string Device { get; set; }
        public int BaudRate { get; set; }
    }
}
