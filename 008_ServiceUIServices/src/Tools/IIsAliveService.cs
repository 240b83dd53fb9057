using System;

namespace ServiceUI.Services.Tools
{
    /// <summary>
    /// When the browser last said it is alive (UTC), implemented by <see cref="IsAliveService"/>.
    /// </summary>
    public interface IIsAliveService
    {
        DateTime LastCheck { get; set; }
    }
}
