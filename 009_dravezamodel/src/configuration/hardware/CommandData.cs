namespace draveza.model.configuration.hardware
{
    /// <summary>
    /// Used in the command lists of both ElectroluxConfig and Rs485Config.
    /// </summary>
    public class CommandData
    {
        public string Id { get; set; }
        public string Request { get; set; }
        public string Answer { get; set; }
    }
}
