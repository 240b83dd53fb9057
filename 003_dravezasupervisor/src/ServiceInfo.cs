using System.ComponentModel;
using System.Runtime.CompilerServices;
using Avalonia.Media;
using draveza.service.client;

namespace draveza.supervisor;

public class ServiceInfo : INotifyPropertyChanged
{
    public string ServiceName { get; set; } = null!;
    public string? ServiceContainerName { get; set; }
    
    /// <summary>
    /// A private auto-property serves as the backing store; its default false shows red until the
    /// first probe.
    /// </summary>
    private bool _serviceAvailability { get; set; }
    
    public bool ServiceAvailability
    {
        get
        {
            return _serviceAvailability;
        }
        
        set
        {
            _serviceAvailability = value; 
            OnPropertyChanged(nameof(ServiceAvailability));
            // ServiceColor is computed, so it needs its own notification whenever availability
            // changes.
            OnPropertyChanged(nameof(ServiceColor));
        }
    }
    
    public Brush ServiceColor
    {
        get
        {
            // Returns a new brush on every read.
            if (!_serviceAvailability)
                return new SolidColorBrush(Colors.Red);
            else
                return new SolidColorBrush(Colors.Green);
        }
    }
    
    public int ServicePort { get; set; }
    public IDravezaServiceClient Service { get; set; } = null!;
    
    public event PropertyChangedEventHandler? PropertyChanged;
    
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
