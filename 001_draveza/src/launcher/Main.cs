using System;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Threading;
using draveza.launcher.ActionManagement;
using draveza.launcher.custom.processing;
using draveza.service.client;
using draveza.service.payment.configuration.CounterDevice;
using draveza.toolkit;
using draveza.toolkit.configuration;
using draveza.toolkit.Utils;
using Microsoft.Extensions.Configuration;
using NLog;
using Timer = System.Timers.Timer;

namespace draveza.launcher
{
    public class Main : IMain, IDisposable
	{
        private const string StartQueueScriptPath = "{DravezaApp}/scripts/start_queue.sh";
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// 5000 ms between checks for whether a customer is still using the kiosk. The handler
		/// stops the timer while it works, so checks never overlap.
		/// </summary>
		private readonly Timer _checkStatusTimer = new Timer(5000)
		{
			AutoReset = true
		};
		
		private System.Threading.Timer _shutdownTimer;
		private readonly IProjectInformations _projectInformation;
		private readonly IShutdown _shutdown;
		private readonly IReboot _reboot;
		private readonly ICounterDeviceConfigurationParser _counterDeviceConfigurationParser;
		private readonly ITelemetryClient _telemetryClient;
		private readonly IOrderManagement _orderManagement;
		private Window _window;
		private bool fullShutdown;
		private bool disposedValue;

		public Main(
			IProjectInformations projectInformation,
			IShutdown shutdown,
			IReboot reboot,
			IOrderManagement orderManagement,
			ICounterDeviceConfigurationParser counterDeviceConfigurationParser,
			ITelemetryClient telemetryClient
		)
		{
			_projectInformation = projectInformation;
			_shutdown = shutdown;
			_reboot = reboot;
			_orderManagement = orderManagement;
			_counterDeviceConfigurationParser = counterDeviceConfigurationParser;
			_telemetryClient = telemetryClient;

			// Removing before adding keeps a handler from being attached twice.
			_reboot.RebootRequestEvent -= OnRebootRequestEvent;
			_reboot.RebootRequestEvent += OnRebootRequestEvent;
			_checkStatusTimer.Elapsed -= CheckStatusTimerOnElapsed;
			_checkStatusTimer.Elapsed += CheckStatusTimerOnElapsed;
		}

		public void Update(Window window)
		{
			_window = window;
			
			_orderManagement.OnUpdateFinishedEvent -= OnUpdateFinishedEvent;
			_orderManagement.OnUpdateFinishedEvent += OnUpdateFinishedEvent;
			
			_orderManagement.Update();
		}

		public async Task<bool> StopServices()
		{
			var stopServicesScriptPath = ConfigurationHelper.ParsePath(DravezaConst.StopServicesScript, _projectInformation, "");

			_logger.Info("Stopping services with script {ScriptPath}...", stopServicesScriptPath);
			// 120 * 1000 = 120000 ms, so the stop script gets 2 minutes.
			bool success = await FileUtils.LaunchScript("sudo",stopServicesScriptPath,120 * 1000);
            _logger.Info($"StopServices - Result = {success}");
			return success;
		}
		
		public async Task<bool> EnableTouch()
		{
			var enableTouchScriptPath = ConfigurationHelper.ParsePath(DravezaConst.EnableTouchScriptPath, _projectInformation, "");

			_logger.Info("Enabling touch with script {ScriptPath}...", enableTouchScriptPath);
			bool success = await FileUtils.LaunchScript(enableTouchScriptPath,"",60*1000);
			_logger.Info($"EnableTouch - Result = {success}");
			return success;
		}

		/// <summary>
		/// Runs whether or not the update succeeded. Each step has its own try, so a failed
		/// shutdown timer does not block reboot listening or service start.
		/// </summary>
		private async void OnUpdateFinishedEvent(bool success)
		{
			try
			{
				StartShutdownTimer();
			}
			catch (Exception e)
			{
				_logger.Error(e);
			}

			try
			{
				_reboot.StartListening();
			}
			catch (Exception e)
			{
				_logger.Error(e);
			}
			
			try
			{
				await RunCustomProcesses();
				await StartServices();
			}
			catch (Exception e)
			{
				_logger.Error(e);
			}
		}

		private async Task RunCustomProcesses()
		{
			_logger.Info("RunCustomProcesses");
			
			// The settings files are read again here, so edits made since startup apply to the
			// custom steps.
			var builder = new ConfigurationBuilder()
				.AddJsonFile("appsettings.json", optional: false)
				.AddJsonFile("appsettings.Development.json", optional: true);

			var configuration = builder.Build();

			try
			{
				await DravezaCustomStartProcessing.Run(configuration);
			}
			catch (Exception e)
			{
				_logger.Error(e, "Error when running custom process");
			}
		}
		
		private async Task InitializeQueue()
		{
			try
			{
				var counterDeviceConfigPath = _projectInformation.GetServiceConfigurationFile("payment", "counterDeviceConfig.json");
				var success = _counterDeviceConfigurationParser.Open(counterDeviceConfigPath);
				if (!success)
				{
					_logger.Fatal("Error when opening counter device config file at {Path}", counterDeviceConfigPath);
					return;
				}

				var queuePath = _counterDeviceConfigurationParser.Configuration.QueuePath;

				if (string.IsNullOrEmpty(queuePath))
				{
					_logger.Fatal("Invalid queue path : {Path}", queuePath);
					return;
				}

				// Any file left at the queue path is removed before the queue script starts.
				if (System.IO.File.Exists(queuePath))
				{
					System.IO.File.Delete(queuePath);
				}
				
				var startQueueScriptPath = ConfigurationHelper.ParsePath(StartQueueScriptPath, _projectInformation, "launcher");
				if (string.IsNullOrEmpty(startQueueScriptPath))
				{
					_logger.Fatal("Invalid script path : {Path}", startQueueScriptPath);
					return;
				}
				
				_logger.Info("Starting queue server at {QueuePath}", queuePath);
				await Utils.LaunchScript(startQueueScriptPath, queuePath);
			}
			catch (Exception e)
			{
				_logger.Error(e,"Error in InitializeQueue");
			}
		}

		private void StartShutdownTimer()
		{
			var millisecondsToShutdown = _shutdown.GetRemainingMillisecondsBeforeShutdown();
			// Due time and period are equal, but OnShutdownTimer disposes the timer, so it acts
			// once. A negative value other than -1 throws, and the caller catches it.
			_shutdownTimer = new System.Threading.Timer(OnShutdownTimer, null, millisecondsToShutdown, millisecondsToShutdown);
		}
		
		private async void OnShutdownTimer(object state)
		{
			_shutdownTimer?.Dispose();
			_logger.Info("Shutdown timer triggered");
			await Restart(true);
		}
		
		private void ShutdownMachine()
		{
			_logger.Info("Shutdown...");
			var scriptPath = ConfigurationHelper.ParsePath(DravezaConst.ShutdownScript, _projectInformation, "");
			Utils.LaunchScript(scriptPath, "");
		}
		
		private void RebootMachine()
		{
			_logger.Info("Rebooting...");
			var scriptPath = ConfigurationHelper.ParsePath(DravezaConst.RebootScript, _projectInformation, "");
			Utils.LaunchScript(scriptPath, "");
		}

		private async Task<bool> StartServices()
		{
			_logger.Info("StartServices...");
			GetServiceVersionInformation();
			var startServicesScriptPath = ConfigurationHelper.ParsePath(DravezaConst.StartServicesScript, _projectInformation, "");
			var success = await Utils.LaunchScript(startServicesScriptPath, "");
			_logger.Info("StartServices - Result = {Result}", success);
			
			// 3 * 60 * 1000 = 180000 ms; 180000 / 60 / 1000 = 3 minutes for the log.
			var TIMEOUT_MS = 3 * 60 * 1000;
			var timeoutMinutes = TIMEOUT_MS / 60 / 1000;

			_logger.Info("Wait for UI url is available (timeout after {Minutes} minutes)", timeoutMinutes);
			var tokenSource = new CancellationTokenSource();
			var token = tokenSource.Token;
			_logger.Info("call Utils.UIWebSiteAccessible()");
			
			try
			{
				var uiAccessibleTask = Utils.UIWebSiteAccessible(token);
				var timeoutTask = Task.Delay(TIMEOUT_MS);
				var result = await Task.WhenAny(uiAccessibleTask, timeoutTask);
				// On timeout, or when the check gave up after its last try, the machine is rebooted
				// and the browser is never launched.
				if (result != uiAccessibleTask || uiAccessibleTask.IsFaulted)
				{
					_logger.Fatal("UI not available after {Minutes} minutes", timeoutMinutes);
					await Reboot();
					return false;
				}
			}
			catch (AggregateException e)
			{
				_logger.Error(e,"Exception in StartServices while trying to check fo UI access ");
			}
			finally
			{
				// Cancelling stops the UI check when the timeout wins.
				tokenSource.Cancel();
			}

			var startBrowserScriptPath = ConfigurationHelper.ParsePath(DravezaConst.StartBrowserScript, _projectInformation, "");

			_logger.Info("Launch browser");
			var browserTask = Utils.LaunchScript(startBrowserScriptPath, "");

			// The start screen is minimized 1 s after the browser script starts. It is closed only
			// after that script returns.
			await Task.Delay(1000);
			await Dispatcher.UIThread.InvokeAsync(() =>
			{
				_window.WindowState = WindowState.Minimized;
			});
			await browserTask;
			
			await Dispatcher.UIThread.InvokeAsync(() =>
			{
				// Closing raises Window_OnClosing, which enables touch and runs the stop-services
				// script.
				_window.Close();
			});
			
			return true;
		}
		
		private async void OnRebootRequestEvent()
		{
            await Restart();
        }

		private async void CheckStatusTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				// AutoReset would fire again every 5 s while IsPaused is awaited. The timer is
				// restarted only if a customer is still present.
				_checkStatusTimer.Stop();
				var isPaused = await _telemetryClient.IsPaused();
				_logger.Info("Telemetry paused : {IsPaused}", isPaused);
				if (isPaused)
				{
					_logger.Info($"User still here so don't reboot...");
					_checkStatusTimer.Start();
					return;
				}

				if (fullShutdown)
				{
					await Shutdown();
				}
				else
				{
					await Reboot();
				}
			}
			catch (Exception exception)
			{
				_logger.Error(exception);
			}
		}
		
		private async Task Restart(bool fullShutdownRequested = false)
		{
			// Stored in a field because CheckStatusTimerOnElapsed later reads it to choose
			// shutdown or reboot.
			fullShutdown = fullShutdownRequested;
			
			_logger.Info("{Request} requested", fullShutdown ? "Shutdown" : "Reboot");

			// Further reboot requests are ignored while this restart is pending.
			_reboot.StopListening();
			if (_shutdownTimer != null) await _shutdownTimer.DisposeAsync();
			try
			{
				var isPaused = await _telemetryClient.IsPaused();
				_logger.Info("Telemetry paused : {IsPaused}", isPaused);
				if (isPaused)
				{
					_logger.Info("Trying to reboot but a user is here. Checking each {Interval} sec", _checkStatusTimer.Interval/1000.0);
					_checkStatusTimer.Start();
					return;
				}

				if (fullShutdown)
				{
					await Shutdown();
				}
				else
				{
					await Reboot();
				}
			}
			catch (Exception exception)
			{
				_logger.Error(exception);
			}
		}
		
		private async Task Reboot()
		{
			// Runs off the UI thread; window calls go through the dispatcher. Show covers the
			// screen before services stop, and the later Close runs the stop script again through
			// Window_OnClosing.
			await Task.Run(async () =>
			{
				await Dispatcher.UIThread.InvokeAsync(() => _window.Show());

				await StopServices();
				RebootMachine();

				await Dispatcher.UIThread.InvokeAsync(() => _window.Close());
			});
		}
		
		private async Task Shutdown()
		{
			await Task.Run(async () =>
			{
				await Dispatcher.UIThread.InvokeAsync(() => _window.Show());

				await StopServices();
				ShutdownMachine();

				await Dispatcher.UIThread.InvokeAsync(() => _window.Close());
			});
		}

		/// <summary>
		/// Failures are only logged; service start continues.
		/// </summary>
		private void GetServiceVersionInformation()
		{
			try
			{
				var global = new ProjectInformations().GetGlobalInformations();
				_logger.Info("Information machine : " + global.MachineName);

				var deps = System.IO.File.ReadAllText("/draveza/app/dependencies", System.Text.Encoding.UTF8);
				_logger.Info("Service information : " + Environment.NewLine + deps);
			}
			catch (Exception e)
			{
				_logger.Error(e, "error in GetServiceVersionInformation");
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					// Handlers are detached before the timers are disposed, so no callback reaches
					// a disposed Main.
					_reboot.RebootRequestEvent -= OnRebootRequestEvent;
					_checkStatusTimer.Elapsed -= CheckStatusTimerOnElapsed;
					_orderManagement.OnUpdateFinishedEvent -= OnUpdateFinishedEvent;
					_checkStatusTimer?.Dispose();
					_shutdownTimer?.Dispose();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
