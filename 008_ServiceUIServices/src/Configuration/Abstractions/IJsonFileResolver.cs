using System.Threading.Tasks;

namespace ServiceUI.Services.Configuration.Abstractions
{
    /// <summary>
    /// Reads the step content, or the text of a given file.
    /// </summary>
    public interface IJsonFileResolver
    {
        Task<string> GetStepContent();

        Task<string> GetFileContent(string filePath);
    }
}
