using System;

namespace draveza.model.configuration.global
{
    /// <summary>
    /// Each day holds one time of day, and an omitted day reads as 00:00.
    /// </summary>
    public class RebootModel : DravezaConfigurationModelBase
    {
        public TimeSpan Monday { get; set; }
        public TimeSpan Tuesday { get; set; }
        public TimeSpan Wednesday { get; set; }
        public TimeSpan Thursday { get; set; }
        public TimeSpan Friday { get; set; }
        public TimeSpan Saturday { get; set; }
        public TimeSpan Sunday { get; set; }
    }
}
