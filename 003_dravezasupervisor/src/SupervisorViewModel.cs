using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using draveza.service.client;
using draveza.toolkit;
using draveza.toolkit.configuration;
using Microsoft.Extensions.Logging;

namespace draveza.supervisor;

/// <summary>
/// Exposes the service list and start state to the window. Plain setters raise no notification, so
/// each change is raised explicitly.
/// </summary>
public class SupervisorViewModel : INotifyPropertyChanged
{
    private IServiceAccess _serviceAccess;
    
    /// <inheritdoc />
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    
    /// <summary>
    /// Draveza services list.
    /// </summary>
    public ObservableCollection<ServiceInfo> Services { get; set; } = null!;
    
    /// <summary>
    /// Is services started.
    /// </summary>
    public bool IsServiceStarted { get; set; }

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="serviceAccess"></param>
    public SupervisorViewModel(IServiceAccess serviceAccess)
    {
        _serviceAccess = serviceAccess;
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public void Initialize()
    {
        // GetServices also starts background polling. Calling Initialize again starts another
        // loop.
        Services = new ObservableCollection<ServiceInfo>(_serviceAccess.GetServices());

        if (_serviceAccess.IsDockerComposeRunning())
        {
            // If no matching process is found, the flag keeps its previous value.
            IsServiceStarted = true;
        }
        
        OnPropertyChanged(nameof(Services));
        OnPropertyChanged(nameof(IsServiceStarted));
    }

    /// <summary>
    /// Close this instance.
    /// </summary>
    public void Close()
    {
        // Blocks until the polling loop finishes its current pass and delay.
        _serviceAccess.StopUpdateStatus();
    }
    
    public async Task OnRefreshCommand(object parameter)
    {
        // Runs an extra pass alongside the background loop; both write the same ServiceInfo
        // objects.
        await _serviceAccess.UpdateStatus();
        OnPropertyChanged(nameof(Services));
    }

    public async Task OnStartCommand(object parameter)
    {
        // Reflects the script's result, not whether the services answer.
        IsServiceStarted = await _serviceAccess.StartServices();
        OnPropertyChanged(nameof(Services));
        OnPropertyChanged(nameof(IsServiceStarted));
    }

    public async Task OnStopCommand(object parameter)
    {
        await _serviceAccess.StopServices();
        // Set to false whatever the stop script returned.
        IsServiceStarted = false;
        OnPropertyChanged(nameof(Services));
        OnPropertyChanged(nameof(IsServiceStarted));
    }
}
