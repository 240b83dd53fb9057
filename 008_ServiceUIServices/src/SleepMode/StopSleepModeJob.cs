using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Quartz;
using ServiceUI.Services.Configuration.SleepMode;
using System;
using System.Threading.Tasks;

namespace ServiceUI.Services.SleepMode
{
    /// <summary>
    /// Fired at a day's end time. It goes to the index page from whatever page is showing, not only
    /// from the sleep page.
    /// </summary>
    public class StopSleepModeJob : IJob
    {
        private readonly SleepModeConfiguration _configuration;
        private readonly NavigationManager _navigation;

        public StopSleepModeJob(IOptions<SleepModeConfiguration> configurationSleepMode,
                NavigationManager navigation)
        {

            _configuration = configurationSleepMode.Value ?? throw new ArgumentNullException(nameof(configurationSleepMode));
            _navigation = navigation;
        }

        public Task Execute(IJobExecutionContext context)
        {
            _navigation.NavigateTo("/", false);

            return Task.CompletedTask;
        }
    }
}
