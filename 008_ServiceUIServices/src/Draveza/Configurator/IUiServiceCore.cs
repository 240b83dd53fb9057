using draveza.service;

using Draveza.Protos.CustomTypes;

using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Draveza.Configurator
{
    /// <summary>
    /// A service core that also reports property changes and must be disposed.
    /// </summary>
    public interface IUiServiceCore : IDravezaServiceCore, INotifyPropertyChanged, IDisposable
    {
        void NotifyInit();

        void SetStatus(EServiceStatus status);

        /// <summary>
        /// The token defaults to none, so initialization cannot be cancelled then.
        /// </summary>
        Task InitializeAsync(CancellationToken token = default);
    }
}
