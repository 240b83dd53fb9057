using Draveza.Protos.CustomTypes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service
{
    public interface IDravezaServiceCore : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        EServiceStatus ServiceStatus { get; }

        Task UnloadAsync(CancellationToken token = default);
    }
}
