using draveza.service.client;
using ServiceUI.Services.Simulator.Opts;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Simulator
{
  /// <summary>
  /// Options reads the provider on each access, so it reflects the provider's current
  /// SimulatorOptions. CurrentOptions is the section captured at construction.
  /// </summary>
  public abstract class SimulatorClientBase : IDravezaServiceClient
  {
    private bool disposedValue;

    protected ServiceBaseOptions CurrentOptions { get; set; }
    protected ISimulatorOptionsProvider OptionsProvider { get; }
    protected SimulatorOptions Options => OptionsProvider.SimulatorOptions;

    public SimulatorClientBase(
      ISimulatorOptionsProvider optionsProvider,
      ServiceBaseOptions options)
    {
      OptionsProvider = optionsProvider;
      CurrentOptions = options;
    }

    /// <summary>
    /// The address and port are ignored. A null section always connects.
    /// </summary>
    public virtual bool Connect(string address, int port = 6000)
    {
      if (CurrentOptions == null)
        return true;

      return CurrentOptions.CanConnect;
    }

    public Task<bool> Disconnect() => Task.FromResult(true);

    public abstract Task<bool> IsAvailable(CancellationToken token = default);

    public abstract Task<bool> WaitForConnection(CancellationToken token = default);

    protected virtual async Task DisposeAsync(bool disposing)
    {
      // Later calls do nothing once disposed.
      if (!disposedValue)
      {
        if (disposing)
        {
          await Disconnect();
        }
        disposedValue = true;
      }
    }

    public async ValueTask DisposeAsync()
    {
      await DisposeAsync(true);
      GC.SuppressFinalize(this);
    }
  }
}
