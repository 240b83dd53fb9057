using System.Collections.Generic;

namespace draveza.model.configuration.Machines
{
    public class Program
    {
        public string Id { get; set; }
        public string Temperature { get; set; }
        public decimal Price { get; set; }
        public int Duration { get; set; }
        /// <summary>
        /// Each list entry is its own dictionary, so the same add-on key may appear in several
        /// entries.
        /// </summary>
        public List<Dictionary<string, decimal>> AddOns { get; set; }
        public bool Disabled { get; set; }
        public bool OneClick { get; set; }
    }
}
