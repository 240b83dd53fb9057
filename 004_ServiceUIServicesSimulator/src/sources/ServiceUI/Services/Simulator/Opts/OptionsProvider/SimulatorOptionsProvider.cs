using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;

using ServiceUI.Services.Simulator.Opts;

using System;
using System.Threading;

namespace sources.ServiceUI.Services.Simulator.Opts.OptionsProvider
{
    public record ConfigurationChangedArgs
    {
        public ConfigurationChangedArgs() { }
        protected ConfigurationChangedArgs(ConfigurationChangedArgs original) { }
    }
    /// <summary>
    /// Binds the "Simulator" section once at construction, then rebinds it on every configuration
    /// reload until disposed.
    /// </summary>
    public class SimulatorOptionsProvider : ISimulatorOptionsProvider, IDisposable
    {


        private SimulatorOptions _simulatorOptions;

        private IChangeToken _configurationChangeToken;
        private CancellationTokenSource _token;



        private bool disposedValue;

        public event SimulatorConfigChanged OnSimulatorConfigChanged;

        public IConfiguration Configuration { get; }
        public SimulatorOptions SimulatorOptions { get => _simulatorOptions; }


        public SimulatorOptionsProvider(IConfiguration configuration)
        {
            Configuration = configuration;
            _token = new CancellationTokenSource();
            _simulatorOptions = new SimulatorOptions();
            Configuration.GetSection("Simulator").Bind(_simulatorOptions);
            ArmChangeDetection();
        }


        private void ArmChangeDetection()
        {

            // OnChange calls the producer again after each change to fetch a fresh reload token,
            // so detection re-arms itself; a single reload token would fire only once.
            ChangeToken.OnChange<ISimulatorOptionsProvider>
                (
             () =>
             {
                 _configurationChangeToken = Configuration.GetReloadToken();
                 return _configurationChangeToken;
             },
              (state) =>
              {
                  // Dispose only cancels _token, so after disposal a reload neither rebinds nor
                  // raises the event.
                  if (_token.IsCancellationRequested == false)
                  {
                      // A new instance is bound rather than rebinding the old one, so keys removed
                      // from configuration fall back to SimulatorOptions defaults instead of
                      // keeping stale values.
                      _simulatorOptions = new SimulatorOptions();
                      Configuration.GetSection("Simulator").Bind(_simulatorOptions);
                      OnSimulatorConfigChanged?.Invoke(this, new ConfigurationChangedArgs());
                  }
              },
              this
                );



        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_token.IsCancellationRequested == false)
                    {
                        _token.Cancel();
                    }

                }



                disposedValue = true;
            }
        }


        public void Dispose()
        {

            // Ne modifiez pas ce code. Placez le code de nettoyage dans la méthode 'Dispose(bool disposing)'
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
