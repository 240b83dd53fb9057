using draveza.model.configuration.ui;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading;

namespace ServiceUI.Services.Tools
{
    /// <summary>
    /// Raises OnTimerElapsed every StepTimeout seconds until reset or disposed.
    /// </summary>
    public class TimerService : ITimerService
    {
        public event Action OnTimerElapsed;
        private Timer _timer;
        private readonly object _lock = new object();
        private readonly ILogger<TimerService> _logger;
        private readonly IOptions<SystemSettings> _settingsOptions;

        public TimerService(ILogger<TimerService> logger, IOptions<SystemSettings> settingsOptions)
        {
            _logger = logger;
            _settingsOptions = settingsOptions;
        }
        public void CreateOrResetTimer()
        {
            lock (_lock)
            {
                // The old timer must be disposed first or both would keep firing. The lock stops
                // concurrent resets from orphaning one.
                _timer?.Dispose();

                // StepTimeout is in seconds and sets both the first delay and the repeat period,
                // e.g. 30 → 30000 ms.
                _timer = new Timer(TimerCallback, null, _settingsOptions.Value.StepTimeout * 1000, _settingsOptions.Value.StepTimeout * 1000);

                _logger.LogDebug("Timer has been reset.");
            }
        }
        private void TimerCallback(object state)
        {
            // Runs on a thread-pool thread, not the caller's thread.
            OnTimerElapsed?.Invoke();
        }

        public void Dispose()
        {
            _timer?.Dispose();
            _timer = null;
        }

        /// <summary>
        /// A periodic timer stays non-null after firing, so this is true from the first reset until
        /// Dispose.
        /// </summary>
        public bool IsTimerRunning()
        {
            return _timer != null;
        }

    }
}
