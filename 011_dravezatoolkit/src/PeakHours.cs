using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace draveza.toolkit
{
    public class PeakHours : IPeakHours
    {
        private IProjectInformations _projectInformations { get; set; }
        public PeakHoursData Data { get; set; }

        /// <summary>
        /// Reads peak-hours.json once, here. A missing file or invalid JSON throws from the
        /// constructor, and Data is never reloaded afterwards.
        /// </summary>
        public PeakHours(IProjectInformations projectInformations)
        {
            _projectInformations = projectInformations;
            var filePath = _projectInformations.GetConfigurationFile("peak-hours.json");
            var content = File.ReadAllText(filePath);
            Data = JsonSerializer.Deserialize<PeakHoursData>(content);
        }

        /// <summary>
        /// Returns Peak when the current local time falls inside any of today's ranges, both ends
        /// inclusive. End "14:00" becomes 14:00:00, so 14:00:30 is already off-peak.
        /// </summary>
        public PeakHour CheckPeakHourNow()
        {
            var now = DateTime.Now;
            var day = now.DayOfWeek;

            HourDefinition? epack = null;
            switch (day)
            {
                case DayOfWeek.Sunday:
                    epack = Data.Sunday;
                    break;
                case DayOfWeek.Monday:
                    epack = Data.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    epack = Data.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    epack = Data.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    epack = Data.Thursday;
                    break;
                case DayOfWeek.Friday:
                    epack = Data.Friday;
                    break;
                case DayOfWeek.Saturday:
                    epack = Data.Saturday;
                    break;
                default:
                    epack = Data.Monday;
                    break;
            }

            bool peakTime = false;

            // Today's entry and its PeakHours list must be present in the file. A null one throws
            // here.
            foreach (var peakHours in epack.PeakHours)
            {
                // Both ends are built on today's date. A range such as 22:00-02:00 has its end
                // before its start and so never matches.
                var start = BuildDateFromTime(peakHours.Start);
                var end = BuildDateFromTime(peakHours.End);

                if (start <= now && now <= end)
                {
                    peakTime = true;
                    break;
                }
            }

            if (peakTime)
            {
                return PeakHour.Peak;
            }

            return PeakHour.OffPeak;
        }

        /// <summary>
        /// Writes to the path resolved at save time: the static override if it exists, otherwise
        /// the default file. Any write failure returns false instead of throwing.
        /// </summary>
        public async Task<bool> Save()
        {
            try
            {
                var filepath = _projectInformations.GetConfigurationFile("peak-hours.json");
                await File.WriteAllTextAsync(filepath, JsonSerializer.Serialize(Data));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Expects "H:mm" or "HH:mm", e.g. "9:30" gives today at 09:30:00. A missing colon or a
        /// non-number throws, and so does an hour outside 0-23 or a minute outside 0-59.
        /// </summary>
        private DateTime BuildDateFromTime(string time)
        {
            var token = time.Split(':');
            var hour = int.Parse(token[0]);
            var minute = int.Parse(token[1]);
            var now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, hour, minute, 0, 0);
        }
    }

    public class PeakHoursData
    {
        public HourDefinition Monday { get; set; }
        public HourDefinition Tuesday { get; set; }
        public HourDefinition Wednesday { get; set; }
        public HourDefinition Thursday { get; set; }
        public HourDefinition Friday { get; set; }
        public HourDefinition Saturday { get; set; }
        public HourDefinition Sunday { get; set; }
    }

    public class HourDefinition
    {
        public List<DayHours> PeakHours { get; set; }
    }

    public class DayHours
    {
        public string Start { get; set; }
        public string End { get; set; }
    }

}
