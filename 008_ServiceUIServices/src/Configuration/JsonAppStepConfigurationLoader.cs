using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ServiceUI.Models.RouteConfiguration;
using ServiceUI.Services.Configuration.Abstractions;
using ServiceUI.Services.Serialization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace ServiceUI.Services.Configuration;

/// <summary>
/// Reads workflow.json on every call without caching, so edits are picked up the next time steps
/// are requested.
/// </summary>
public class JsonAppStepConfigurationLoader : IAppStepResolver
{
    private readonly ILogger<JsonAppStepConfigurationLoader> logger;
    private readonly IJsonFileResolver jsonFileResolver;
    
    public JsonAppStepConfigurationLoader(IJsonFileResolver jsonFileResolver, ILogger<JsonAppStepConfigurationLoader> logger)
    {
        this.logger = logger;
        this.jsonFileResolver = jsonFileResolver;
    }

    public async Task<IEnumerable<Step>> GetSteps()
    {
        try
        {
            string filesContent = await jsonFileResolver.GetStepContent().ConfigureAwait(false);

            if (string.IsNullOrWhiteSpace(filesContent))
            {
                throw new InvalidOperationException("Steps configuration file is null or empty");
            }

            // A file containing only the JSON literal null yields a null result rather than an
            // exception.
            return JsonConvert.DeserializeObject<IEnumerable<Step>>(filesContent, new StepJsonConverter());
        }
        catch (Exception e)
        {
            logger.LogError(e, "Unable to extract machines configurations");
            throw;
        }
    }
}
