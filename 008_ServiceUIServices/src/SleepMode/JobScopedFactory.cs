using Quartz;
using Quartz.Spi;
using System;

namespace ServiceUI.Services.SleepMode
{
    internal class JobScopedFactory : IJobFactory
    {
        private readonly IServiceProvider _serviceProvider;

        public JobScopedFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }
        /// <summary>
        /// Jobs are resolved by concrete type from the scope this factory came from. A job that
        /// isn't registered yields null.
        /// </summary>
        public IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
        {
            return _serviceProvider.GetService(bundle.JobDetail.JobType) as IJob;
        }

        /// <summary>
        /// Jobs that implement IDisposable are disposed after each run.
        /// </summary>
        public void ReturnJob(IJob job)
        {
            (job as IDisposable)?.Dispose();
        }
    }
}
