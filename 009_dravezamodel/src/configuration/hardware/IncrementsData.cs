namespace draveza.model.configuration.hardware
{
    /// <summary>
    /// Paired with MachineData.IncrementType; both ints are zero when omitted.
    /// </summary>
    public class IncrementsData
    {
        public int Time { get; set; }
        public int Increment { get; set; }
    }
}
