using draveza.service.client;
using Microsoft.Extensions.Logging;
using ServiceUI.Models.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#nullable enable
namespace ServiceUI.Services.Clients
{
    /// <summary>
    /// Chooses which machines the hardware checker watches on its interval: every machine, or only
    /// the busy ones found by GetRunningMachines.
    /// </summary>
    public class HardwareCheckerIntervalController
    {
        private IHardwareClient _hardwareClient;
        private IHardwareChecker _hardwareChecker;
        private HardwareOperationManager _HardwareOperationManager;

        private ILogger<HardwareCheckerIntervalController> _logger;
        public HardwareCheckerIntervalController(IHardwareClient hardwareClient, IHardwareChecker hardwareChecker, ILogger<HardwareCheckerIntervalController> logger, HardwareOperationManager hardwareOperationManager)
        {
            _hardwareClient = hardwareClient;
            _hardwareChecker = hardwareChecker;
            _logger = logger;
            _HardwareOperationManager = hardwareOperationManager;
        }
        /**
         * @brief Permet de définir que l'ensemble des machines doit être vérifié
         */
        public async Task<bool> SetAllMachineToCheckList()
        {
            try
            {
                // Null is passed here to ask for every machine. An empty list from
                // GetRunningMachines is a different value.
                return await _hardwareChecker.SetIntervalCheckingList(null);
            }
            catch (System.Exception e)
            {
                _logger.LogError(e, "Error in SetAllMachineToCheckList: ");
                return false;
            }

        }
        /**
         * @brief Permet de récupérer la liste des machines en cours d'execution
         */
        public async Task<List<string>> GetRunningMachines()
        {
            try
            {
                List<string> checkingList = new List<string>();

                IList<MachineUI> machineUIs = await _hardwareChecker.GetMachinesAsync();
                foreach (MachineUI machine in machineUIs)
                {
                    // Machines that are not available are always watched.
                    if (!machine.IsMachineAvailable())
                    {
                        checkingList.Add(machine.Id);
                    }
                    else
                    {
                        // A dryer that is still available is watched too when the hardware reports
                        // a remaining time below 80.
                        if (machine.Type == draveza.model.MachineType.Dryer)
                        {
                            int hardwareInfo = await _hardwareClient.GetDryerAvailableRemainingTime(machine.Id);
                            if (hardwareInfo < 80)
                            {
                                checkingList.Add(machine.Id);
                            }

                        }

                    }
                }
                _logger.LogInformation("Running machines to check: " + string.Join(", ", checkingList));
                return checkingList;

            }
            catch (System.Exception e)
            {
                _logger.LogError(e, "Error in GetRunningMachines: ");
                // On any failure the result is an empty list, never null.
                // SetOnlyRunningMachinesToCheckList then sends that empty list on.
                return new List<string>();

            }
        }
        public async Task<bool> SetOnlyRunningMachinesToCheckList()
        {
            try
            {
                List<string> checkingList = await this.GetRunningMachines();
                return await _hardwareChecker.SetIntervalCheckingList(checkingList);

            }
            catch (System.Exception e)
            {
                _logger.LogError(e, "Error in SetOnlyRunningMachinesToCheckList: ");
                return false;

            }
        }
        /// <summary>
        /// Each of these three methods changes the tracking mode on the operation manager before it
        /// rebuilds the check list.
        /// </summary>
        public async Task AllowTrackingAllMachines()
        {
            await _HardwareOperationManager.AllowTrackingOperationAllMachines();
            await SetAllMachineToCheckList();

        }

        public async Task ResetTrackingOnlyRunningMachines()
        {
            await _HardwareOperationManager.AllowTrackingOperationAllMachines();
            await SetOnlyRunningMachinesToCheckList();
        }
        public async Task NotTrackingForAllIdleMachines()
        {

            await _HardwareOperationManager.AllowTrackingOperationOnlyRunningMachines();
            // Uniquement les machines qui sont en cours d'execution seront tracées
            await SetOnlyRunningMachinesToCheckList();
        }

    }

}
