using Draveza.Protos.CustomTypes;
using draveza.toolkit.Notifier;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service
{
    public abstract class DravezaServiceCore : PropertyChangedNotifier, IDravezaServiceCore
    {

        #region Private Fields

        private EServiceStatus _status;
        private bool disposedValue;

        #endregion Private Fields

        #region Public Properties

        public EServiceStatus ServiceStatus
        {
            get { return _status; }
            protected set { SetField(ref _status, value); }
        }

        #endregion Public Properties

        #region Public Methods

        public virtual Task UnloadAsync(CancellationToken token = default)
        {
            ServiceStatus = EServiceStatus.Unloading;

            //do delayed closure
            Task.Run(async () =>
            {
                Thread.Yield();
                await Task.Delay(TimeSpan.FromMilliseconds(1500)).ConfigureAwait(false);
                Thread.Yield();
                Environment.Exit(0);//this will stop the service
            },
            token);

            return Task.CompletedTask;
        }

        #endregion Public Methods

        #region Protected Methods

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ServiceStatus = EServiceStatus.Unavailable;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion Protected Methods
    }
}
