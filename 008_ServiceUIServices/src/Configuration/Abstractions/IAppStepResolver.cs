using ServiceUI.Models.RouteConfiguration;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServiceUI.Services.Configuration.Abstractions
{
    /// <summary>
    /// Resolves the application steps that this service uses.
    /// </summary>
    public interface IAppStepResolver
    {
        Task<IEnumerable<Step>> GetSteps();
    }
}
