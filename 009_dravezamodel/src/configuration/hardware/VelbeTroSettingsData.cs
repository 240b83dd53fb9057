namespace draveza.model.configuration.hardware
{
    /// <summary>
    /// Has the same fields as SettingsData; PrimaryBoard is a string, not VelbetroBoardType.
    /// </summary>
    public class VelbeTroSettingsData
    {
        public string VelbetroHost { get; set; }
        public int VelbetroPort { get; set; }
        public string PrimaryBoard { get; set; }
    }
}
