using System.Collections.Generic;

namespace draveza.model.Machines
{
    public class Machine
    {
        public string Id { get; set; }
        public string Model { get; set; }
        public MachineType Type { get; set; }
        public List<Program> Programs { get; set; }
    }
    public class Program
    {
        public string Id { get; set; }
        public string Temperature { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Each list entry is a separate string-to-decimal map, so one key can appear in several
        /// entries.
        /// </summary>
        public List<Dictionary<string, decimal>> AddOns { get; set; }
    }
}
