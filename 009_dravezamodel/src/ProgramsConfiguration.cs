using draveza.model.Machines;
using System.Collections.Generic;

namespace draveza.model
{
    /// <summary>
    /// Root of the pricing file; Machines stays null when the JSON omits it.
    /// </summary>
    public class ProgramsConfiguration
    {
        public string Version { get; set; }
        public List<Machine> Machines { get; set; }
    }
}
