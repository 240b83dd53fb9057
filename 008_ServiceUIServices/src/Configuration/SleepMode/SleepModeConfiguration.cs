using System.Collections.Generic;

namespace ServiceUI.Services.Configuration.SleepMode
{
    /// <summary>
    /// The weekly sleep-mode hours, bound from "UiConfiguration:SleepModeConfiguration".
    /// </summary>
    public class SleepModeConfiguration
    {
        public List<SleepModeDay> SleepModeDays { get; set; } = new();
    }

    /// <summary>
    /// One weekday: DayName is the English day name (e.g. "Monday"); the kiosk sleeps from the
    /// start time to the end time when Enabled.
    /// </summary>
    public class SleepModeDay
    {
        public string DayName { get; set; }
        public bool Enabled { get; set; }
        public int StartHour { get; set; }
        public int StartMinute { get; set; }
        public int EndHour { get; set; }
        public int EndMinute { get; set; }
    }
}
