using Draveza.Services;

using draveza.model;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{
    /*-----------------------------------------------------------------------------------*/

    /// <summary>
    /// Hardware service client declaration.
    /// </summary>
    public interface IHardwareClient : IDravezaServiceClient
    {
        /*-------------------------------------------------------------------------------*/

        /// <summary>
        /// <para>Activate a washer machine.</para>
        /// <para>See IsMachineAvailable</para>
        /// </summary>
        /// <param name="machineId">The id of the machine to use</param>
        /// <param name="programId">The id of the program to use</param>
        /// <param name="token">the cancellation token</param>
        /// <returns>True if activation has succeded, false otherwise</returns>
        public Task<bool> ActivateWasher(string machineId, string programId, CancellationToken token = default);

        /// <summary>
        /// <para>Activate a washer machine option.</para>
        /// <para>See IsMachineAvailable</para>
        /// </summary>
        /// <param name="machineId">The id of the machine to use</param>
        /// <param name="programId">The id of the program to use</param>
        /// <param name="optionName">The name of the option to activate</param>
        /// <param name="enable">True to enable, false to disable</param>
        /// <param name="token">the cancellation token</param>
        /// <returns>True if activation has succeded, false otherwise</returns>
        public Task<bool> ActivateWasherOption(string machineId, string programId, string optionName, bool enable, CancellationToken token = default);

        /// <summary>
        /// <para>Activate a dryer machine.</para>
        /// <para>See IsMachineAvailable</para>
        /// </summary> 
        /// <param name="machineId">The id of the machine to use</param>
        /// <param name="programId">The id of the program to use</param>
        /// <param name="minutes">The time in minutes to activate the dryer</param>
        /// <param name="addTime">true if the washing program start the dryer</param>
        /// <param name="token">the cancellation token</param>
        /// <returns>True if activation has succeeded, false otherwise</returns>
        public Task<bool> ActivateDryer(string machineId, string programId, int minutes, bool addTime = false, CancellationToken token = default);

        /// <summary>
        /// <para>Check if machine is available.</para> 
        /// <para>If the machine does not exist on the Hardware, an ServiceException is thrown.</para>
        /// </summary>
        /// <param name="machineId">The id of the machine to use</param>
        /// <param name="token">the cancellation token</param>
        /// <returns>True if machine available, false otherwise</returns> 
        public Task<bool> IsMachineAvailable(string machineId, CancellationToken token = default);

        /// <summary>
        /// <para>Get the machines infos of th given machine id.</para> 
        /// <para>If the machine does not exist on the Hardware, an ServiceException is thrown.</para>
        /// </summary>
        /// <param name="machineId"></param>
        /// <param name="token">the cancellation token</param>
        /// <returns>The information of the machine</returns>
        public Task<HardwareInfo> GetMachineInfos(string machineId, CancellationToken token = default);

        /// <summary>
        /// Gets the dryer available remaining time in minutes, or -1 on any error
        /// </summary>
        /// <param name="machineId"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<int> GetDryerAvailableRemainingTime(string machineId, CancellationToken token = default);

        /// <summary>
        /// Gets all machine infos.
        /// </summary>
        /// <returns><code>IEnumerable</code> with all machines information.</returns>
        public Task<IEnumerable<HardwareInfo>> GetMachinesInfo(CancellationToken token = default);

        /// <summary>
        /// <see cref="IDravezaServiceClient.IsAvailable"/>
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<bool> IsAlive(CancellationToken token = default);

        /// <summary>
        /// Send a request to Hardware service to set the OutOfOperation flag for the given machine. <br />
        /// Out of operation means that the machine has a problem and could not be control by the Hardware service.<br />
        /// This methods returns true if the machine has a diagnostic state.
        /// </summary>
        /// <remarks>
        /// If the machine goes in error state (out of order) its operations will deny until it is manually reset by calling again this method with outOfOperation to false.
        /// </remarks>
        /// <param name="machineId">Id of the machine to operate with</param>
        /// <param name="outOfOperation">Define if the machine is out of order</param>
        /// <param name="token">Cancellation token</param>
        /// <returns><see langword="true"/> if the machine state reflects parameter outOfOrder state.</returns>
        /// <exception cref="ServiceException">Thrown when machine is not available</exception>
        /// <exception cref="System.OperationCanceledException">Thrown if the client has been unloaded.</exception>
        public Task<bool> SetMachineOutOfOperation(string machineId, bool outOfOperation, CancellationToken token = default);

        /// <summary>
        /// Sets the machine display message.
        /// </summary>      
        public Task<bool> SetTextMessageOnMachine(string machineId, EHardwareTextMessageType messageType, CancellationToken token = default);
    }

    /*-------------------------------------------------------------------------------*/
}
/*---------------------------------------------------------------------------------------*/
