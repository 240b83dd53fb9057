using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using draveza.model;
using draveza.model.configuration;
using draveza.model.configuration.Machines;
using ProgramsConfiguration = draveza.model.configuration.ProgramsConfiguration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Repair
{
    /// <summary>
    /// Does all its work synchronously in StartAsync and reports the outcome only through
    /// Environment.ExitCode: 0 saved, -5 not saved, -6 exception.
    /// </summary>
    public class ConsoleService : IHostedService
    {
        private readonly IConfiguration _configuration;
        private readonly ILogger _logger;
        private readonly FilesPath _path;

        private JsonSerializerSettings Settings { get; } = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented
        };

        public ConsoleService(IConfiguration conf, ILogger<ConsoleService> logger, FilesPath path)
        {
            _configuration = conf;
            _logger = logger;
            _path = path;
            // Enums are written by name rather than by number when a file is saved.
            Settings.Converters.Add(new StringEnumConverter());
        }

        public Task StartAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var program = Deserialize(_path.Path + Program.MidlePath + "/programs-peak.json");
                // Descending order puts the lowest Id last, which is the machine CheckValid
                // inspects.
                program.Machines = program.Machines.OrderByDescending(m => m.Id)
                                          .ToList();
                // Lazy query that runs during the foreach below. A machine whose Programs is null
                // throws here and ends in exit code -6.
                var lstProgram = 
                    (from m in program.Machines 
                        from p in m.Programs 
                        where p.AddOns == null 
                        select p);
                foreach (draveza.model.configuration.Machines.Program p in lstProgram)
                {
                    p.AddOns = new List<Dictionary<string, decimal>>();
                }

                if (CheckValid(program))
                {
                    _logger.LogInformation("Enregistrement des fichiers programmes peak");
                    Serialize(_path.Path + Program.MidlePath + "/programs-peak.json", program);
                    Environment.ExitCode = 0;
                }
                else
                {
                    _logger.LogError("Impossible de modifier les fichiers programmes !");
                    Environment.ExitCode = -5;
                }
                // The off-peak file is processed whatever the peak result; a peak failure
                // is kept in the exit code even when the off-peak file is saved.
                program = Deserialize(_path.Path + Program.MidlePath + "/programs-offpeak.json");
                program.Machines = program.Machines.OrderByDescending(m => m.Id)
                                          .ToList();
                var lstProgram2 = 
                    (from m in program.Machines 
                        from p in m.Programs 
                        where p.AddOns == null 
                        select p);
                foreach (draveza.model.configuration.Machines.Program p in lstProgram2)
                {
                    p.AddOns = new List<Dictionary<string, decimal>>();
                }

                if (CheckValid(program))
                {
                    _logger.LogInformation("Enregistrement des fichiers programmes");
                    Serialize(_path.Path + Program.MidlePath + "/programs-offpeak.json", program);
                    Environment.ExitCode = Environment.ExitCode == -5 ? -5 : 0;
                }
                else
                {
                    _logger.LogError("Impossible de modifier les fichiers programmes !");
                    Environment.ExitCode = -5;
                }
            }
            catch (Exception e)
            {
                // An exception in the off-peak file leaves an already saved peak file in place.
                _logger.LogError(e, "Impossible de modifier les fichiers programmes !");
                Environment.ExitCode = -6;
            }

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        private bool Serialize(string path, ProgramsConfiguration programms)
        {
            var result = true;
            File.WriteAllText(path, JsonConvert.SerializeObject(programms, Settings));
            return result;
        }
        
        private static ProgramsConfiguration Deserialize(string path)
        {
            return JsonConvert.DeserializeObject<ProgramsConfiguration>(File.ReadAllText(path));
        }
        
        /// <summary>
        /// Throws on an empty machine list, which StartAsync turns into exit code -6.
        /// </summary>
        private static bool CheckValid(ProgramsConfiguration program)
        {
            return program.Machines.Last()
                .Type == MachineType.BottleBlower;
        }
    }
}
