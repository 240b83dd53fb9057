using draveza.model.Receipt;
using draveza.service.client.receipt;
using ServiceUI.Services.Simulator.Opts;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Simulator
{
  /// <summary>
  /// Simulates the receipt printer. Answers come from the Options.Receipt flags, and bank receipts
  /// are always accepted.
  /// </summary>
  public class ReceiptSimulatorClient : SimulatorClientBase, IReceiptClient
  {
    public ReceiptSimulatorClient(
      ISimulatorOptionsProvider simulatorOptions
    ) : base(simulatorOptions, simulatorOptions.SimulatorOptions.Receipt)
    {
    }

    public Task<PrinterInfo> GetPrinterInfo(CancellationToken token = default) => throw new NotImplementedException();

    public Task<bool> AddBankReceipt(string bankReceipt, CancellationToken token = default) => Task.FromResult(true);

    public override Task<bool> IsAvailable(CancellationToken token = default) => Task.FromResult(Options.Receipt.IsAvailable);

    public Task<bool> IsPrintingAvailableAsync(CancellationToken token = default) => Task.FromResult(Options.Receipt.IsPrinterAvailable);

    public Task<bool> OutputReceiptAsync(string transactionId, string method, string parameters = null, CancellationToken token = default) => Task.FromResult(Options.Receipt.CanOutputAsync);

    public Task<bool> PrintTextAsync(string text, CancellationToken token = default) => throw new NotImplementedException();

    public Task<bool> SetPrintCouponAsync(string text, bool enabled, CancellationToken token = default) => throw new NotImplementedException();
    /// <summary>
    /// Unlike the payment client, this connect delay honours the token, and cancelling it throws
    /// TaskCanceledException. A null Receipt section connects.
    /// </summary>
    public override async Task<bool> WaitForConnection(CancellationToken token = default)
    {
      if (Options.Receipt?.ConnectDelay > 0)
        await Task.Delay(Options.Receipt.ConnectDelay, token);

      return Options.Receipt is not null ? Options.Receipt.CanConnect : true;
    }
  }
}
