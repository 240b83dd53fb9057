using draveza.service.client;
using draveza.toolkit;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using System;
using System.IO;
using NLog;
using Logger = NLog.Logger;

namespace draveza.launcher
{
	public class Reboot : IReboot
	{
		private const string RebootFile = ".reboot";
		private const string RebootedFile = ".rebooted";

		private PhysicalFileProvider? _fileProvider;
		private IChangeToken? _fileChangeToken;
		
		private string PathToWatch { get; }
		private IProjectInformations _projectInformations;

		public event RebootRequestHandler? RebootRequestEvent;
		
		private IDisposable _callback;
		private readonly Microsoft.Extensions.Logging.ILogger<Reboot> _logger;

		public Reboot(Microsoft.Extensions.Logging.ILogger<Reboot> logger, IProjectInformations projectInformations, ITelemetryClient telemetryClient)
		{
			_logger = logger;
			_projectInformations = projectInformations;
			// A .reboot file left over from before startup is removed so it cannot trigger a
			// reboot.
			DeleteExistingFile();
			PathToWatch = _projectInformations.GetRootFolder();
			// With polling, UseActivePolling must be true for change callbacks to fire; without
			// it, only HasChanged updates.
			_fileProvider = new PhysicalFileProvider(PathToWatch, ExclusionFilters.None)
			{
				UsePollingFileWatcher = true
			};
		}
        
        readonly object _lock = new object();

		public void StartListening()
		{
            // The lock keeps registration and the OnReboot callback from running at the same time.
            lock (_lock)
            {
                _logger.LogInformation("Start listening for {RebootFile} file change at {Path}", RebootFile, PathToWatch);
                _fileProvider.UseActivePolling = true;
                // A change token fires once, so StartListening must be called again after each
                // trigger.
                _fileChangeToken = _fileProvider.Watch(RebootFile);
                _callback = _fileChangeToken.RegisterChangeCallback(OnReboot, null);
            }
        }

		public void StopListening()
		{
			_logger.LogInformation("Stop listening for .reboot file creation");
			_fileProvider.UseActivePolling = false;
			_callback?.Dispose();
		}
		
		/// <summary>
		/// The token also fires on deletion or other changes, so the file must actually exist
		/// before a reboot is raised.
		/// </summary>
		private void OnReboot(object state)
		{
            lock (_lock)
            {
                _logger.LogInformation(".reboot file has been created");
                var file = Path.Combine(_projectInformations.GetRootFolder(), RebootFile);
                if (!File.Exists(file))
                {
                    _logger.LogWarning("No reboot file detected");
                    return;
                }

                // Listening stops before the delete, and the delete happens before the event, so
                // the file is gone when the request is handled.
                StopListening();
                DeleteExistingFile();
                RebootRequestEvent?.Invoke();
            }
		}
		
		private void DeleteExistingFile()
		{
			var file = Path.Combine(_projectInformations.GetRootFolder(), RebootFile);
			if (File.Exists(file))
			{
				File.Delete(file);
			}
			else
			{
				_logger.LogDebug("No reboot file to delete"); 
			}
		}
	}
}
