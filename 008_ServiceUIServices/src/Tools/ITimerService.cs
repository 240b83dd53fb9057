using System;

namespace ServiceUI.Services.Tools
{
    /// <summary>
    /// The inactivity timer, implemented by <see cref="TimerService"/>.
    /// </summary>
    public interface ITimerService : IDisposable
    {
        event Action OnTimerElapsed;
        void CreateOrResetTimer();
        bool IsTimerRunning();
    }
}
