using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace ServiceUI.Services.SleepMode
{
    /// <summary>
    /// Schedules the sleep-mode jobs, implemented by <see cref="SleepModeWorker"/>.
    /// </summary>
    public interface ISleepModeWorker
    {
        Task StartAsync(NavigationManager navigation, CancellationToken cancellationToken = default);
    }
}
