using System.Threading.Tasks;

namespace ServiceUI.Services.Clients.Abstractions
{
    /// <summary>
    /// AreServicesAvailable can be set, and IsAllServicesAvailable also updates it.
    /// </summary>
    public interface IServicesChecker
    {
        bool AreServicesAvailable { get; set; }

        Task<bool> IsAllServicesAvailable();
    }
}
