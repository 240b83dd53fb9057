using ServiceUI.Services.Configuration.SleepMode;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;
using Quartz.Impl;
using Quartz.Logging;
using Quartz.Spi;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.SleepMode
{
    /// <summary>
    /// Schedules one Quartz start job and one stop job per configured weekday, which switch the
    /// screen to the sleep page and back. If today's window is already open at startup, it
    /// navigates to the sleep page at once.
    /// </summary>
    public class SleepModeWorker : ISleepModeWorker
    {
        private readonly SleepModeConfiguration _configuration;
        private readonly IScheduler _scheduler;

        private Microsoft.Extensions.Logging.ILogger<SleepModeWorker> _logger;

        public SleepModeWorker(IOptions<SleepModeConfiguration> configuration,
 IJobFactory myJobFactory, Microsoft.Extensions.Logging.ILogger<SleepModeWorker> logger)
        {
            _configuration = configuration.Value;
            // A constructor cannot await, so this blocks on the task. The job factory is set
            // before any job runs, so the jobs are built through it.
            _scheduler = new StdSchedulerFactory().GetScheduler().Result;
            _scheduler.JobFactory = myJobFactory;
            _logger = logger;
        }

        /// <summary>
        /// Days with Enabled false still get jobs. They are left at 00:00:00 for start and 00:00:01
        /// for stop, so the sleep page flips on and reverts one second later.
        /// </summary>
        private async Task WorkByDayAsync(NavigationManager navigation, CancellationToken cancellationToken = default)
        {
            try
            {
                if (!_scheduler.IsStarted)
                {
                    await _scheduler.Start(cancellationToken);
                }

                //{sec} {min} {hour} {day-of-month} {month} {day-of-week} {year}
                foreach (var day in _configuration.SleepModeDays)
                {
                    // Clamping keeps out-of-range settings from producing an invalid cron
                    // expression, e.g. StartHour 25 becomes 23 and StartMinute -5 becomes 0.
                    var startHour = Math.Clamp(day.StartHour, 0, 23);
                    var startMinute = Math.Clamp(day.StartMinute, 0, 59);
                    var endHour = Math.Clamp(day.EndHour, 0, 23);
                    var endMinute = Math.Clamp(day.EndMinute, 0, 59);

                    // DayName[..3] needs at least three characters, otherwise it throws and the
                    // catch below skips every remaining day. Example: "Monday" gives "MON".
                    var startCronExpression = "0 0 0 ? * " + day.DayName[..3].ToUpper();
                    var stopCronExpression = "01 0 0 ? * " + day.DayName[..3].ToUpper();

                    if (day.Enabled)
                    {
                        // Example: StartHour 22 and StartMinute 30 on "Monday" give "0 30 22 ? *
                        // MON".
                        startCronExpression = $"0 {startMinute} {startHour} ? * {day.DayName[..3].ToUpper()}";
                        stopCronExpression = $"0 {endMinute} {endHour} ? * {day.DayName[..3].ToUpper()}";
                    }

                    _logger.LogInformation("startCronExpression = " + startCronExpression + " for " + day.DayName);
                    _logger.LogInformation("stopCronExpression = " + stopCronExpression + " for " + day.DayName);

                    var startJobKey = new JobKey($"StartWorkModeByDay-{day.DayName}");
                    var stopJobKey = new JobKey($"StopWorkModeByDay-{day.DayName}");

                    var startJob = JobBuilder.Create<StartSleepModeJob>().WithIdentity(startJobKey).Build();
                    var stopJob = JobBuilder.Create<StopSleepModeJob>().WithIdentity(stopJobKey).Build();

                    var startTrigger = TriggerBuilder.Create()
                        .WithIdentity("StartWorkModeByDay-trigger-" + day.DayName)
                        .WithCronSchedule(startCronExpression)
                        .ForJob(startJobKey)
                        .Build();
                    var stopTrigger = TriggerBuilder.Create()
                        .WithIdentity("StopWorkModeByDay-trigger-" + day.DayName)
                        .WithCronSchedule(stopCronExpression)
                        .ForJob(stopJobKey)
                        .Build();

                    // A job whose key already exists keeps its first trigger, so a later call
                    // never applies changed times for that day.
                    if (!await _scheduler.CheckExists(startJobKey, cancellationToken))
                    {
                        await _scheduler.ScheduleJob(startJob, startTrigger, cancellationToken);
                    }
                    if (!await _scheduler.CheckExists(stopJobKey, cancellationToken))
                    {
                        await _scheduler.ScheduleJob(stopJob, stopTrigger, cancellationToken);
                    }

                    // check if now call jobs
                    var now = DateTimeOffset.Now;
                    _logger.LogInformation($"{day.DayName.ToUpper()} == {now.DayOfWeek.ToString().ToUpper()} day.Enabled = {day.Enabled}");

                    // This is compared with the English DayOfWeek name, so DayName must be the
                    // full name ("Monday"), not an abbreviation.
                    if (day.DayName.ToUpper() == now.DayOfWeek.ToString().ToUpper() && day.Enabled)
                    {
                        // Both bounds fall on today's date. A window whose end is earlier than its
                        // start (crossing midnight) never matches here.
                        var startTime = new DateTime(now.Year, now.Month, now.Day, startHour, startMinute, 0, DateTimeKind.Local);
                        var endTime = new DateTime(now.Year, now.Month, now.Day, endHour, endMinute, 0, DateTimeKind.Local);

                        _logger.LogInformation($"now = {now} startTime = {startTime} endTime = {endTime}");

                        // The bounds are strict, so exactly at the start minute nothing happens
                        // here and the cron start job covers that moment.
                        if (now > startTime && now < endTime)
                        {
                            _logger.LogInformation("Sleep now");
                            navigation.NavigateTo("/sleepmode", false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged. The days after the failing one stay unscheduled.
                _logger.LogError("Error scheduling jobs: " + e.Message);
            }
        }
        private async Task WorkByDayAsync1(NavigationManager navigation, CancellationToken cancellationToken = default)
        {
            var startJobKey = new JobKey("StartWorkModeByDay");
            var stopJobKey = new JobKey("StopWorkModeByDay");
            var startJob = JobBuilder.Create<StartSleepModeJob>().WithIdentity(startJobKey).Build();
            var stopJob = JobBuilder.Create<StopSleepModeJob>().WithIdentity(stopJobKey).Build();

            try
            {
                if (!_scheduler.IsStarted)
                {
                    await _scheduler.Start(cancellationToken);
                }

                //{sec} {min} {hour} {day-of-month} {month} {day-of-week} {year}
                foreach (var day in _configuration.SleepModeDays.Where(d=>d.Enabled))
                { 
                    var startHour = Math.Clamp(day.StartHour, 0, 23);
                    var startMinute = Math.Clamp(day.StartMinute, 0, 59);
                    var endHour = Math.Clamp(day.EndHour, 0, 23);
                    var endMinute = Math.Clamp(day.EndMinute, 0, 59);
                    var cronExpression = $"0 {startMinute} {startHour} ? * {day.DayName[..3].ToUpper()}";
                    var cronExpressionStop = $"59 {endMinute} {endHour} ? * {day.DayName[..3].ToUpper()}";
                    
                    var startTrigger = TriggerBuilder.Create()
                        .WithIdentity("StartWorkModeByDay-trigger-" + day.DayName)
                        .WithCronSchedule(cronExpression)
                        .ForJob(startJobKey)
                        .Build();
                    var stopTrigger = TriggerBuilder.Create()
                        .WithIdentity("StopWorkModeByDay-trigger-" + day.DayName)
                        .WithCronSchedule(cronExpressionStop)
                        .ForJob(stopJobKey)
                        .Build();

                    DateTimeOffset startDate = await _scheduler.ScheduleJob(startJob, startTrigger, cancellationToken);
                    DateTimeOffset stopDate = await _scheduler.ScheduleJob(stopJob, stopTrigger, cancellationToken);

                    var now = DateTimeOffset.UtcNow;

                    if (day.DayName.Equals(DateTimeOffset.UtcNow.DayOfWeek.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (now.UtcDateTime < startDate.UtcDateTime || now.UtcDateTime > stopDate.UtcDateTime)
                        {
                            navigation.NavigateTo("/", false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error scheduling jobs: " + e.Message);
            }
        }

        public async Task StartAsync(NavigationManager navigation, CancellationToken cancellationToken = default)
        {
            // With no SleepModeDays nothing is scheduled and the screen never sleeps.
            if (_configuration.SleepModeDays != null)
            {
                await WorkByDayAsync(navigation,cancellationToken);
            }
        }
    }
}
