namespace draveza.model.configuration.hardware
{
    public class MachineData
    {
        public string MachineId { get; set; }
        public string MachineAddress { get; set; }
        public MachineType MachineType { get; set; }
        public int NbPrograms { get; set; }
        /// <summary>
        /// Written as Pulse or Coin; Increments holds the values and may be null.
        /// </summary>
        public TimeIncrementType IncrementType { get; set; }
        public IncrementsData Increments { get; set; }
    }
}
