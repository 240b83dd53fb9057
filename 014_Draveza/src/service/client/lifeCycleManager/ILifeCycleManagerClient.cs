using Draveza.Protos.CustomTypes;

using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client.lifeCycleManager
{
    /*-----------------------------------------------------------------------------------*/

    /// <summary>
    /// LifeCycleManager service client declaration.
    /// </summary>
    public interface ILifeCycleManagerClient : IDravezaServiceClient, INotifyPropertyChanged
    {
        /*-------------------------------------------------------------------------------*/
        public EServiceStatus ServiceStatus { get; }

        /// <summary>
        /// Provoke the unloading of the service and all his child
        /// </summary>
        /// <returns></returns>
        public Task UnloadAsync(CancellationToken token = default);

        /// <summary>
        /// Gets the name of the service we're connected to
        /// </summary>
        /// <param name="token"></param>
        /// <returns>the service name</returns>
        public Task<string> GetServiceName(CancellationToken token = default);

    }

    /*-----------------------------------------------------------------------------------*/
}
