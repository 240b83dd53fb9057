using System;
using System.Collections.Generic;

namespace draveza.model.configuration.global
{
    /// <summary>
    /// A day left out of the JSON is null, not an empty PeakHoursInfo.
    /// </summary>
    public class PeakHoursModel : DravezaConfigurationModelBase
    {
        public PeakHoursInfo Monday { get; set; }
        public PeakHoursInfo Tuesday { get; set; }
        public PeakHoursInfo Wednesday { get; set; }
        public PeakHoursInfo Thursday { get; set; }
        public PeakHoursInfo Friday { get; set; }
        public PeakHoursInfo Saturday { get; set; }
        public PeakHoursInfo Sunday { get; set; }
    }

    public class PeakHoursInfo
    {
        public List<PeakHoursInterval> PeakHours { get; set; }
    }

    /// <summary>
    /// Both are times of day; nothing here requires Start to be before End.
    /// </summary>
    public class PeakHoursInterval
    {
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
    }
}
