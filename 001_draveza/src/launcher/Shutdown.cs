using draveza.toolkit;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Text.Json;

namespace draveza.launcher
{
    /// <summary>
    /// Works out the delay until the next shutdown. Times come from shutdown.json, one "HH:mm"
    /// string per weekday.
    /// </summary>
    public class Shutdown : IShutdown
    {
        private readonly ShutdownData _configuration;
        private readonly ILogger<Shutdown> _logger;

        public Shutdown(ILogger<Shutdown> logger, IProjectInformations projectInformations)
        {
            _logger = logger;
            string configContent = File.ReadAllText(projectInformations.GetConfigurationFile("shutdown.json"));
            _configuration = JsonSerializer.Deserialize<ShutdownData>(configContent);
        }


        public int GetRemainingMillisecondsBeforeShutdown()
        {
            var now = DateTime.Now;

            var shutdownHour = GetShutDownDateTime(now);
            // Once today's time has passed, tomorrow's weekday entry is used, and it may hold a
            // different time. For example, at 23:00 on Monday with Monday "22:00" and Tuesday
            // "21:30", the result is Tuesday 21:30.
            if (shutdownHour < now)
            {
                now = now.AddDays(1);
                shutdownHour = GetShutDownDateTime(now);
            }

            _logger.LogInformation("Shutdown at: {ShutDownTime}", shutdownHour.ToString("yyy-MM-dd HH:mm"));
            // The span is under two days, about 172,800,000 ms at most, so it fits in an int.
            return (int)(shutdownHour - DateTime.Now).TotalMilliseconds;
        }

        private DateTime GetShutDownDateTime(DateTime baseDate)
        {
            // Expects "H:mm" or "HH:mm". A null entry, a missing colon or non-numeric parts throw.
            // Seconds are always zero.
            var time = GetShutdownHour(baseDate.DayOfWeek).Split(':');
            int hour = Int32.Parse(time[0]);
            int minutes = Int32.Parse(time[1]);

            return new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, hour, minutes, 0);
        }

        private string GetShutdownHour(DayOfWeek day)
        {
            string result = string.Empty;
            switch (day)
            {
                case DayOfWeek.Sunday:
                    result = _configuration.Sunday;
                    break;
                case DayOfWeek.Monday:
                    result = _configuration.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    result = _configuration.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    result = _configuration.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    result = _configuration.Thursday;
                    break;
                case DayOfWeek.Friday:
                    result = _configuration.Friday;
                    break;
                case DayOfWeek.Saturday:
                    result = _configuration.Saturday;
                    break;
                // Unreachable for defined DayOfWeek values.
                default:
                    result = _configuration.Monday;
                    break;
            }

            return result;
        }
    }

    public class ShutdownData
    {
        public string Monday { get; set; }

        public string Tuesday { get; set; }

        public string Wednesday { get; set; }

        public string Thursday { get; set; }

        public string Friday { get; set; }

        public string Saturday { get; set; }

        public string Sunday { get; set; }
    }
}
