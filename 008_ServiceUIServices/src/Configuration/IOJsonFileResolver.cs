using System;
using System.IO;
using System.Threading.Tasks;
using ServiceUI.Services.Configuration.Abstractions;
using Microsoft.Extensions.Options;

namespace ServiceUI.Services.Configuration;

public class IOJsonFileResolver : IJsonFileResolver
{
    /// <summary>
    /// Resolved against the application base directory, not the working directory.
    /// </summary>
    private const string PATH_STEP_FILE = "Configuration/WorkflowSteps/workflow.json";

    public Task<string> GetStepContent()
    {
        return GetFileContent(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PATH_STEP_FILE));
    }

    /// <summary>
    /// Reads the whole file. A missing file surfaces as an exception when the task is awaited.
    /// </summary>
    public Task<string> GetFileContent(string filePath)
    {
        return System.IO.File.ReadAllTextAsync(filePath);
    }
}
