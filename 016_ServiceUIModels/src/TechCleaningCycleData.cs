using System.Collections.Generic;

namespace ServiceUI.Models
{
    public class TechCleaningCycleData : IConfiguration
    {
        public List<TechCleaningCycleModel> TechCleaningCycles { get; set; } = new();
    }

    /// <summary>
    /// One entry per Date string, holding that day's counts for each cycle kind.
    /// </summary>
    public class TechCleaningCycleModel
    {
        public string Date { get; set; }
        public int TechnicianCycleCounter { get; set; }
        public int CleanCycleCounter { get; set; }
    }
}
