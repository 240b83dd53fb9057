using System;
using System.Collections.Generic;

namespace draveza.model.configuration.Machines
{
    public class Machine
    {
        public string Id { get; set; }
        public string Model { get; set; }
        public MachineType Type { get; set; }
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Has no initializer, so it is null when absent.
        /// </summary>
        public List<Program> Programs { get; set; }
    }
}
