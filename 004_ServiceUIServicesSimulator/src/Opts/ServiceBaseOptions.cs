namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// With these defaults a service connects at once and is available when its section omits the
    /// keys.
    /// </summary>
    public abstract class ServiceBaseOptions
    {
        /// <summary>
        /// Delay between startup and availability
        /// </summary>
        public int ConnectDelay { get; set; }

        /// <summary>
        /// is service available
        /// </summary>
        public bool IsAvailable { get; set; } = true;

        /// <summary>
        /// is service connection available
        /// </summary>
        public bool CanConnect { get; set; } = true;
    }
}
