using System;
using System.Collections.Generic;

namespace ServiceUI.Models
{
    public class CurrentTechCleaningCycleData : IConfiguration
    {
        public List<CurrentTechCleaningCycleModel> CurrentTechCleaningCycles { get; set; } = new();
    }

    public class CurrentTechCleaningCycleModel
    {
        public TechCleaningCycleEnum Type { get; set; }
        /// <summary>
        /// Unlike TechCleaningCycleDetail.Time, this is a DateTime rather than a formatted string.
        /// </summary>
        public DateTime Time { get; set; }
        public string MachineId { get; set; }
    }
}
