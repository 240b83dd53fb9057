using Microsoft.Extensions.DependencyInjection;
using Quartz.Spi;

namespace ServiceUI.Services.SleepMode
{
    public static class SleepModeExtention
    {
        /// <summary>
        /// The jobs are registered under their concrete types because JobScopedFactory resolves
        /// them by JobDetail.JobType.
        /// </summary>
        public static void AddSleepMode(this IServiceCollection services)
        {
            services.AddScoped<StartSleepModeJob>();
            services.AddScoped<StopSleepModeJob>();
            services.AddScoped<IJobFactory, JobScopedFactory>();
            services.AddScoped<ISleepModeWorker, SleepModeWorker>();
        }
    }
}
