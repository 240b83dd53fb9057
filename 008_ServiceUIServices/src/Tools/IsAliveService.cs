using System;

namespace ServiceUI.Services.Tools
{
    /// <summary>
    /// Registered as a singleton, so every reader and writer shares one LastCheck value.
    /// </summary>
    public class IsAliveService : IIsAliveService
    {
        public DateTime LastCheck { get; set; }
    }
}
