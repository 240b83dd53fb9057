using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ServiceUI.Models
{
    public class TechCleaningCycleDetailData : IConfiguration
    {
        public List<TechCleaningCycleDetail> TechCleaningCycleDetails { get; set; } = new();
    }

    public class TechCleaningCycleDetail
    {
        public string Time { get; set; }
        public TechCleaningCycleEnum Type { get; set; }
        public string MachineId { get; set; }
        public string MachineType { get; set; }
        public string MachineModel { get; set; }
    }

    /// <summary>
    /// This converter attribute belongs to System.Text.Json. The parser base reads and writes with
    /// Newtonsoft.Json.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum TechCleaningCycleEnum
    {
        /// <summary>
        /// Each EnumMember value matches its member name, so both the name and the value read the
        /// same.
        /// </summary>
        [EnumMember(Value = "TechnicianCycle")]
        TechnicianCycle,

        [EnumMember(Value = "CleanCycle")]
        CleanCycle
    }
}
