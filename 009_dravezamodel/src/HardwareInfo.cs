using System.Collections.Generic;

namespace draveza.model
{
    public class HardwareInfo
    {
        public string MachineId { get; set; }
        public string Address { get; set; }
        public DriverType DriverType { get; set; }
        public MachineType MachineType { get; set; }
        public HardwareStatus Status { get; set; }
        public int ErrorNumberLow { get; set; }
        public int ErrorNumberHigh { get; set; }
        public int ErrorCounter { get; set; }
        public int SelectedProgramNumber { get; set; }
        public int EstimatedRestTime { get; set; }
        public int RawStatus { get; set; }
        /// <summary>
        /// Set to Unknown explicitly, so a record built without a door reading reports Unknown
        /// whatever the enum's zero value is.
        /// </summary>
        public DoorState DoorState { get; set; } = DoorState.Unknown;
        public Dictionary<string, int> RawInfo { get; set; }
    }
}
