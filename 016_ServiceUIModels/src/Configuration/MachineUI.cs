using draveza.model;
using draveza.model.configuration.Machines;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ServiceUI.Models.Configuration
{
    /// <summary>
    /// Machine is the base class, so the notification members are declared here rather than taken
    /// from PropertyNotifier.
    /// </summary>
    public class MachineUI : Machine, INotifyPropertyChanged
    {
        private bool _isAvailable;
        private bool _isInError;
        private HardwareInfo _hardwareInfo;
        public List<ProgramUI> Programs { get; set; }

        public bool IsAvailable
        {
            get { return _isAvailable; }
            // Setting an equal value raises no PropertyChanged.
            set { SetValue(ref _isAvailable, value); }
        }

        public bool IsInError
        {
            get { return _isInError; }
            set { SetValue(ref _isInError, value); }
        }


        /// <summary>
        /// Setting this raises no change notification, unlike the other state properties.
        /// </summary>
        public SmsOrder EndCycleOrder { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public Reservation Reservation { get; set; }

        /// <summary>
        /// Copies only Id, Model, Type, IsDisabled and Programs from the source, and wraps each
        /// program in a ProgramUI. Every machine starts with a new reservation that is not
        /// reserved. Select throws when the source Programs is null.
        /// </summary>
        public MachineUI(Machine configMachine)
        {
            Reservation = new Reservation();
            this.Id = configMachine.Id;
            this.Model = configMachine.Model;
            this.Type = configMachine.Type;
            this.IsDisabled = configMachine.IsDisabled;
            this.Programs = configMachine.Programs.Select(p => new ProgramUI(p)).ToList();
        }

        public HardwareInfo Info
        {
            get { return _hardwareInfo; }
            // Notifies only when the new value is not equal to the current one under
            // HardwareInfo's equality.
            set { SetValue(ref _hardwareInfo, value); }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetValue<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// A machine is usable only when it is available, not reserved and not disabled. Any one of
        /// these blocks it.
        /// </summary>
        public bool IsMachineAvailable()
        {
            return IsAvailable && !Reservation.IsReserved && !this.IsDisabled;
        }
    }

    public class SmsOrder
    {
        public string PhoneCode { get; set; }
        public string PhoneNumber { get; set; }
        public ProgramUI SelectedProgram { get; set; }
    }

    /// <summary>
    /// Only IsReserved raises change notifications. The two times do not.
    /// </summary>
    public class Reservation : PropertyNotifier
    {
        private bool _isReserved;
        public bool IsReserved
        {
            get { return _isReserved; }
            set { SetValue(ref _isReserved, value); }
        }
        public System.DateTime ReservationTakenDateTime { get; set; }
        public System.DateTime ReservationEndDateTime { get; set; }
    }
}
