using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using draveza.model;
using draveza.model.configuration;
using draveza.model.configuration.Machines;
using ProgramsConfiguration = draveza.model.configuration.ProgramsConfiguration;

namespace draveza.toolkit.configuration
{
    public class ProgramsAccess : IProgramsAccess
    {
        private IProjectInformations ProjectInformations { get; }
        private IPeakHours PeakHours { get; }
        public ProgramsAccess(IPeakHours peakHours, IProjectInformations projectInformations)
        {
            ProjectInformations = projectInformations;
            PeakHours = peakHours;
        }

        public string GetCurrentProgramsFile()
        {            
            // Any state other than Peak, including unknown values, uses the off-peak file.
            return PeakHours.CheckPeakHourNow() switch
            {
                PeakHour.Peak => GetPeakHourFile(),
                PeakHour.OffPeak => GetOffPeakHourFile(),
                _ => GetOffPeakHourFile(),
            };
        }

        public string GetPeakHourFile()
        {
            return ProjectInformations.GetConfigurationFile("programs-peak.json");
        }
        public string GetOffPeakHourFile()
        {
            return ProjectInformations.GetConfigurationFile("programs-offpeak.json");
        }
        
        /// <summary>
        /// An empty name picks the peak or off-peak file as of this call. The file is read and
        /// parsed on every call.
        /// </summary>
        public async Task<ProgramsConfiguration> GetProgramsAsync(string programFile = "")
        {
            var programPath = programFile;
            if(string.IsNullOrEmpty(programFile))
            {
                programPath = GetCurrentProgramsFile();
            }

            var jsonString = await File.ReadAllTextAsync(programPath);
            return JsonSerializer.Deserialize<ProgramsConfiguration>(jsonString);
        }

        public async Task<Program> GetProgramAsync(string programId, MachineType machineType, string? model = null)
        {
            var programConfiguration = await GetProgramsAsync();
            var isModelNull = string.IsNullOrEmpty(model);
            // A null or empty model matches any model, so the first machine of that type wins. Ids
            // and models compare case-sensitively, and null is returned when nothing matches.
            return programConfiguration?.Machines?.FirstOrDefault(m => m.Type == machineType && (isModelNull || m.Model.Equals(model)))?.Programs?.FirstOrDefault(p => p.Id.Equals(programId));
        }
    }
}
