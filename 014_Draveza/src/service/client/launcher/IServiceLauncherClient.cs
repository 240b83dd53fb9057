using Google.Protobuf.WellKnownTypes;

using Draveza.Protos;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client.launcher
{
    /// <summary>
    /// Values count up from 0 in declaration order, so default(ServiceAction) is Started, not None.
    /// Reordering the members changes the numbers.
    /// </summary>
    public enum ServiceAction : int
    {
        Started,
        Stopped,
        Error,
        None
    }
    /// <summary>
    /// Stop and start return one ServiceAction per service, keyed by string. Check each entry,
    /// since services need not share one outcome.
    /// </summary>
    public interface IServiceLauncherClient:IDravezaServiceClient
    {
        /// <summary>
        /// Stop all loaded services and optionaly shut down the Pc.
        /// </summary>
        /// <param name="options">the options of the stop action</param>
        /// <param name="token"></param>
        /// <returns>Action result per service</returns>
        public Task<IDictionary<string, ServiceAction>> StopServices(ServiceActionOption options, CancellationToken token = default);

        /// <summary>
        /// Start all loaded services and optionaly restar the PC.
        /// </summary>
        /// <param name="options">the options of the start action</param>
        /// <param name="token"></param>
        /// <returns>Action result per service</returns>
        public Task<IDictionary<string, ServiceAction>> StartServices(ServiceActionOption options, CancellationToken token = default);
        
        /// <summary>
        /// Restart the RaspberryPi
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<Empty> RebootRaspberry(CancellationToken token = default);

    }
}
