using ServiceUI.Models.Configuration;

using System.Threading.Tasks;

using draveza.model;

using System.Collections.Generic;

namespace ServiceUI.Services.Clients
{
    /// <summary>
    /// Holds the machine list, the interval checks, the reservations and the check timer.
    /// </summary>
    public interface IHardwareChecker
    {
        event OnMachineHardwareCheckedHandler OnMachineHardwareChecked;

        event OnMachineStartedHandler OnMachineStarted;

        double CheckInterval { get; set; }

        Task<IList<MachineUI>> GetMachinesAsync();

        Task<bool> CheckHardwareAsync();
        Task<bool> CheckHardwareAsync(bool exlusive);
        /// <summary>
        /// These overloads check a single machine id or a list of machine ids.
        /// </summary>
        Task<bool> CheckHardwareAsync(string machineId, bool exclusive);

        Task<bool> CheckHardwareAsync(List<string> machineIdList, bool exclusive);

        Task UpdateReservationsAsync();

        Task<bool> StartTimerAsync();
        Task<bool> StopTimerAsync();

        Task UnReserveAsync(string machineId);

        public delegate void OnMachineHardwareCheckedHandler(object sender, MachineUI machine, HardwareInfo hardwareInfo);

        public delegate void OnMachineStartedHandler(object sender, MachineUI machine, HardwareInfo hardwareInfo);


        /**
         * @brief Permet de définir le paramètres pour les actions de tracing de machines
         */
        Task<bool> SetIntervalCheckingList(IList<string> machineList = null);

        /**
         * @brief Permet d'initialiser les machines pour vérifier si une machine est dejà en service ou pas
         * Nous l'utilisons uniquement par rapport au service d'UI
         */
        Task CheckInitMachines();
    }
}
