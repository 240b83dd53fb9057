namespace ServiceUI.Configuration
{
    /// <summary>
    /// Bound from "Grpc:HotFolder"; an empty Host and Port 0 mean the section is missing.
    /// </summary>
    public class HotFolderClientConfiguration
    {
        public string Host { get; set; } = string.Empty;
        public int Port { get; set; }
    }
}
