using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;
using ServiceUI.Services.Configuration.SleepMode;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.SleepMode
{
    /// <summary>
    /// Fired at a day's start time. It moves to the sleep page only from the index page, so a
    /// customer in the middle of a workflow is not interrupted.
    /// </summary>
    public class StartSleepModeJob : IJob
    {
        private readonly SleepModeConfiguration _configuration;
        private readonly NavigationManager _navigation;
        private Microsoft.Extensions.Logging.ILogger<StartSleepModeJob> _logger;
        private ManualResetEventSlim manualResetEventSlim = new();

        public StartSleepModeJob(IOptions<SleepModeConfiguration> configurationSleepMode,
                NavigationManager navigation, Microsoft.Extensions.Logging.ILogger<StartSleepModeJob> logger)
        {
            _configuration = configurationSleepMode.Value ?? throw new ArgumentNullException(nameof(configurationSleepMode));
            _navigation = navigation;
            _logger = logger;
        }

        public Task Execute(IJobExecutionContext context)
        {
            _logger.LogInformation("Start sleep mode job executed at: {time}", DateTime.Now);
            if (IsIndexPage(_navigation.Uri))
            {
                GoToSleepPage();
            }
            else
            {
                _navigation.LocationChanged += NavigationManagerOnLocationChanged;
            }
            return Task.CompletedTask;
        }
        public bool IsIndexPage(string uri)
        {
            _logger.LogInformation($"Base Url of {uri} : {_navigation.ToBaseRelativePath(uri)}");
            return _navigation.ToBaseRelativePath(uri) == string.Empty;
        }

        private void NavigationManagerOnLocationChanged(object sender, LocationChangedEventArgs e)
        {
             _logger.LogInformation("Start sleep mode check location: {location}", e.Location);
            if (IsIndexPage(e.Location))
            {
                GoToSleepPage();
            }
        }

        private void GoToSleepPage()
        {
            _logger.LogInformation("Go to sleep mode");
            _navigation.NavigateTo("/sleepmode", false);
            manualResetEventSlim.Set();
            _navigation.LocationChanged -= NavigationManagerOnLocationChanged;
        }


    }
}
