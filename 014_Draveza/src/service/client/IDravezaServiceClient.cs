using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{
    /*-----------------------------------------------------------------------------------*/

    /// <summary>
    /// Interface <see langword="for"/> all Draveza services.
    /// </summary>
    public interface IDravezaServiceClient : IAsyncDisposable
    {
        /// <summary>
        /// Connect to the designated server during the construction or with Connect with the service
        /// identified by given address. Optionally both accepts a port number.
        /// </summary>
        /// <returns><see langword="true"/> if could connect with the service and has enabbled the client, <see langword="false"/> otherwise. </returns>
        public bool Connect(string address, int port = 6000);

        /// <summary>
        /// Disconnect from the server.
        /// </summary>
        /// <returns></returns>
        public Task<bool> Disconnect();


        /// <summary>
        /// Wait until the client is connected. Used in <see langword="client.launcher"/>./>
        /// </summary>
        /// <param name="token">Cancellation token to avoid infinite waiting</param>
        /// <returns><see langword="true"/> if connection has been successfuly enabled, <see langword="false"/> otherwise.</returns>
        public Task<bool> WaitForConnection(CancellationToken token = default);

        /// <summary>
        /// Check if the remote service is available.
        /// </summary>
        /// <returns>True if remote service is available, false otherwise.</returns>
        public Task<bool> IsAvailable(CancellationToken token = default);
    }

    /*-----------------------------------------------------------------------------------*/
}
/*---------------------------------------------------------------------------------------*/
