using System.Collections.Generic;

namespace draveza.model.configuration.ui
{
    public class SystemSettings
    {
        public int StepTimeout { get; set; }
        public int CarouselDelay { get; set; }
        public int EndDelay { get; set; }
        public bool IsSimulator { get; set; }
        public int UnavailableCheck { get; set; }
        public string Cursor { get; set; }
        public double HardwareCheckIntervalPausedMs { get; set; }
        public double HardwareCheckIntervalRunningMs { get; set; }
        public double EndingCheckDoorStateMs { get; set; }
        public double ReservationTimeOutMin { get; set; }
        public string CheckNetworkViaUrl { get; set; }

        /// <summary>
        /// Starts empty, so the list can be used even when it is absent from the file.
        /// </summary>
        public List<CultureSetting> CultureSettings { get; set; } = new List<CultureSetting>();
    }

    public class CultureSetting
    {
        public string Culture { get; set; }
        /// <summary>
        /// An entry that omits the layout gets "qwerty-alphaNum".
        /// </summary>
        public string MailKeyboardLayout { get; set; } = "qwerty-alphaNum";
    }
}
