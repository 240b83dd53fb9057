using System.Collections.Generic;
using draveza.model.configuration.Machines;

namespace draveza.model.configuration
{
    /// <summary>
    /// Version is a separate value from the inherited FileVersion.
    /// </summary>
    public class ProgramsConfiguration : DravezaConfigurationModelBase
    {
        public string Version { get; set; }
        public List<Machine> Machines { get; set; }
    }
}
