using System;
using Microsoft.Extensions.Configuration;
using ServiceUI.Services.Simulator.Opts;

namespace sources.ServiceUI.Services.Simulator.Opts.OptionsProvider
{
    /// <summary>
    /// Subscribers to OnSimulatorConfigChanged stay referenced by the provider until they
    /// unsubscribe.
    /// </summary>
    public interface ISimulatorOptionsProvider : IDisposable
    {
        event SimulatorConfigChanged OnSimulatorConfigChanged;

        SimulatorOptions SimulatorOptions { get; }
        IConfiguration Configuration { get; }
    }

    public delegate void SimulatorConfigChanged(object sender, ConfigurationChangedArgs args);
}
