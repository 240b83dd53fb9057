using draveza.toolkit;
using draveza.toolkit.configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.launcher
{
    /// <summary>
    /// Runs the telemetry update script. If the script reports failure while a docker process
    /// exists, it waits up to five minutes for a marker file in the root folder to appear.
    /// </summary>
    public class ServiceTelemetryController : IServiceTelemetryController
    {
        const string RunTelemetryScript = "{DravezaApp}/scripts/run-telemetry-update.sh";

        const string TelemetryUpdateFile = ".telemetry-update-done";

        AutoResetEvent _arUpdateDone = new AutoResetEvent(false);

        PhysicalFileProvider _fileProvider;

        IChangeToken _fileChangeToken;

        IDisposable _callback;

        private readonly IProjectInformations _projectInformations;

        private readonly ILogger<ServiceTelemetryController> _logger;

        public ServiceTelemetryController(ILogger<ServiceTelemetryController> logger, IProjectInformations projectInformations)
        {
            _logger = logger;
            _projectInformations = projectInformations;

            // A leftover marker is removed before watching starts, so an old file cannot fire the
            // callback straight away.
            DeleteExistingFile();

            // ExclusionFilters.None is needed because the default filters skip dot-prefixed names
            // like the marker file. Polling is used so the watch works without file system events.
            _fileProvider = new PhysicalFileProvider(projectInformations.GetRootFolder(), ExclusionFilters.None)
            {
                UsePollingFileWatcher = true
            };
            _fileChangeToken = _fileProvider.Watch(TelemetryUpdateFile);
        }

        public async Task<bool> RunServiceTelemetry()
        {
            // Active polling is switched on only for a run and switched off in the callback. A
            // change token fires only once, so each run takes a new one.
            _fileProvider.UseActivePolling = true;
            _fileChangeToken = _fileProvider.Watch(TelemetryUpdateFile);
            _callback = _fileChangeToken.RegisterChangeCallback(OnTelemetryUpdateDone, default);

            return await Task.Run(async () =>
            {
                _logger.LogInformation("Run service-telemetry update: " + ConfigurationHelper.ParsePath(RunTelemetryScript, _projectInformations));

                var bSuccess = await Utils.LaunchScript(ConfigurationHelper.ParsePath(RunTelemetryScript, _projectInformations));

                if (!bSuccess)
                {
                    if (Process.GetProcessesByName("docker").Any())
                    {
                        // The event is auto-reset, so one Set releases exactly one WaitOne. A
                        // false result here means the five minutes ran out.
                        bSuccess = _arUpdateDone.WaitOne(TimeSpan.FromMinutes(5));
                        _logger.LogInformation($"service-telemetry update timedout: {bSuccess}");
                    }
                }

                _callback?.Dispose();

                return bSuccess;
            });

        }

        /// <summary>
        /// Deletes the marker so the next run starts without it, then releases the waiting run.
        /// </summary>
        private void OnTelemetryUpdateDone(object state)
        {
            _fileProvider.UseActivePolling = false;

            _logger.LogInformation(".telemetry-update-done file created, delete it and give hand back");

            DeleteExistingFile();

            _arUpdateDone?.Set();
        }

        private void DeleteExistingFile()
        {
            var filePath = Path.Combine(_projectInformations.GetRootFolder(), TelemetryUpdateFile);

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

    }
}
