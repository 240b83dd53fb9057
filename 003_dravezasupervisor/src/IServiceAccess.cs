using System.Collections.Generic;
using System.Threading.Tasks;

namespace draveza.supervisor;

/// <summary>
/// Access to the Draveza services, implemented by <see cref="ServiceAccess"/>.
/// </summary>
public interface IServiceAccess
{
    /// <summary>
    /// Reads the services of docker-compose.yml in the app folder and starts polling them.
    /// </summary>
    List<ServiceInfo> GetServices();

    /// <summary>
    /// True when a docker-compose or docker-proxy process runs.
    /// </summary>
    bool IsDockerComposeRunning();

    /// <summary>
    /// Starts the loop that probes every service about every two seconds.
    /// </summary>
    void StartUpdateStatus();

    /// <summary>
    /// Ends the probe loop and waits for it.
    /// </summary>
    void StopUpdateStatus();

    /// <summary>
    /// Probes each service once and sets its availability.
    /// </summary>
    Task UpdateStatus();

    /// <summary>
    /// Runs the start-services script; true when it exits with 0.
    /// </summary>
    Task<bool> StartServices();

    /// <summary>
    /// Runs the stop-services script; true when it exits with 0.
    /// </summary>
    Task<bool> StopServices();
}
