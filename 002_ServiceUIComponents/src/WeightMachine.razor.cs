using System;
using System.Collections.Generic;

namespace ServiceUI.Components
{
    public record MachineData(ServiceUI.Models.Configuration.MachineUI Machine, string Weight);

    /// <summary>
    /// Groups machines under one weight label.
    /// </summary>
    public class WeightData : IComparable<WeightData>
    {
        public WeightData(string weight)
        {
            Weight = weight;
        }

        public string Weight { get; }

        public List<ServiceUI.Models.Configuration.MachineUI> Machines { get; } = new List<ServiceUI.Models.Configuration.MachineUI>();
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Ordinal string order, so "10" sorts before "8". A null other sorts after this instance.
        /// </summary>
        public int CompareTo(WeightData other)
        {
            if (other == null)
            {
                return -1;
            }

            return string.Compare(Weight, other.Weight, StringComparison.Ordinal);
        }
    }
}
