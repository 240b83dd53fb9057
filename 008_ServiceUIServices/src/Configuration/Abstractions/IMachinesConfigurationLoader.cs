using draveza.model.configuration.Machines;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServiceUI.Services.Configuration.Abstractions
{
    /// <summary>
    /// Loads the machine configurations asynchronously for this service.
    /// </summary>
    public interface IMachinesConfigurationLoader
    {
        Task<IEnumerable<Machine>> GetMachineConfigurations();
    }
}
