using System.Threading.Tasks;
using draveza.model;
using draveza.model.configuration.Machines;

namespace draveza.toolkit.configuration
{
    /// <summary>
    /// The peak or off-peak programs file and the programs it holds.
    /// </summary>
    public interface IProgramsAccess
    {
        string GetCurrentProgramsFile();
        string GetPeakHourFile();
        string GetOffPeakHourFile();
        Task<draveza.model.configuration.ProgramsConfiguration> GetProgramsAsync(string programFile = "");
        Task<Program> GetProgramAsync(string programId, MachineType machineType, string? model = null);
    }
}
