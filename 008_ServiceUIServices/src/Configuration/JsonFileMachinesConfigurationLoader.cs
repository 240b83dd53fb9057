using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using draveza.model.configuration.Machines;
using draveza.toolkit.configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceUI.Services.Configuration.Abstractions;
using ServiceUI.Services.Serialization;
using Microsoft.Extensions.Logging;

namespace ServiceUI.Services.Configuration;

    /// <summary>
    /// Caches the machines parsed from the current programs file and re-reads only when that file
    /// name changes.
    /// </summary>
    public class JsonFileMachinesConfigurationLoader : IMachinesConfigurationLoader
    {
        private readonly IJsonFileResolver jsonFileResolver;
        private readonly ILogger<JsonFileMachinesConfigurationLoader> logger;
        private readonly IProgramsAccess programsAccess;

        public IEnumerable<Machine> CurrentMachines { get; set; }
        private string CurrentFileName { get; set; }

        public JsonFileMachinesConfigurationLoader(IProgramsAccess programsAccess, IJsonFileResolver jsonFileResolver, ILogger<JsonFileMachinesConfigurationLoader> logger)
        {
            this.jsonFileResolver = jsonFileResolver;
            this.logger = logger;
            this.programsAccess = programsAccess;
        }

        public async Task<IEnumerable<Machine>> GetMachineConfigurations()
        {
            try
            {
                string currentFileName = programsAccess.GetCurrentProgramsFile();

                // The cache key is the file name alone, compared case-sensitively. A file
                // rewritten under the same name is not reloaded.
                if (string.IsNullOrEmpty(CurrentFileName) || !CurrentFileName.Equals(currentFileName))
                {
                    string filesContent = await jsonFileResolver.GetFileContent(currentFileName).ConfigureAwait(false);

                    if (string.IsNullOrWhiteSpace(filesContent))
                    {
                        throw new InvalidOperationException("Machines configuration file is null or empty");
                    }

                    // The file must be a JSON object with a "Machines" property. If that property
                    // is missing, the ToString call on its null value throws.
                    JObject json = JObject.Parse(filesContent);

                    // Add the converter to deserialize MachineAddOn
                    CurrentMachines = JsonConvert.DeserializeObject<IEnumerable<Machine>>(json["Machines"].ToString(), new AddOnJsonConverter());
                    // The name is recorded only after a successful parse, so a failed load leaves
                    // the previous cache and retries on the next call.
                    CurrentFileName = currentFileName;
                }

                return CurrentMachines;
            }
            catch (Exception e)
            {
                logger.LogError(e, "Unable to extract machines configurations");
                // Rethrowing keeps the original exception and stack for callers after it has been
                // logged.
                throw;
            }
        }
    }
