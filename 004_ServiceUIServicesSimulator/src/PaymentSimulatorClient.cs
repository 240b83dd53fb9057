using draveza.model.configuration.payment;
using draveza.model.Payment;
using draveza.service.client;
using Microsoft.Extensions.Logging;
using ServiceUI.Services.Simulator.Opts;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Simulator
{
  /// <summary>
  /// Simulates the payment terminal. Each session call first checks the current status, appends a
  /// line to the log file, and then takes its outcome from the Options.Payment flags.
  /// </summary>
  public class PaymentSimulatorClient : SimulatorClientBase, IPaymentClient
  {

    /// <summary>
    /// Every session step appends to this file. Nothing here ever truncates it.
    /// </summary>
    const string file = @"/draveza/simulator/payment.txt";
    decimal amount;
    EPaymentStatus currentStatus;
    EPaymentStatus lastStatus;
    /// <summary>
    /// Moves from Ready (set on suspend) to Going (timer running) to Finished (timer elapsed or
    /// session closed). It gates GetAvailablePaymentDevices.
    /// </summary>
    DelayStatus delay;

    private readonly ILogger<PaymentSimulatorClient> _logger;


    private CancellationTokenSource PaymentSessionTokenSrc { get; set; }

    public event OnMoneyInsertedHandler OnMoneyInsertedEvent;
    public event OnStatusChangedHandler OnStatusChangedEvent;
    public event OnMessageReceivedHandler OnMessageReceivedEvent;
    public event OnPaymentRefusedHandler OnPaymentRefusedEvent;

    /// <summary>
    /// The payment types of the current session. Open and resume replace it, and close clears it.
    /// </summary>
    List<EPaymentType> payments = new List<EPaymentType>();

    public PaymentSimulatorClient(
      ISimulatorOptionsProvider simulatorOptions,
      ILogger<PaymentSimulatorClient> logger
    ) : base(simulatorOptions, simulatorOptions.SimulatorOptions.Payment)
    {
      _logger = logger;
    }

    public Task<bool> ReInitializeUnavailableDevices(bool initCB, CancellationToken token = default) => throw new NotImplementedException();

    public Task<bool> DisableCounterForOneSession(CancellationToken token = default) => throw new NotImplementedException();

    /// <summary>
    /// Returns false when the options are missing, and false when any session type has no config.
    /// With no session types it returns true.
    /// </summary>
    public Task<bool> CanSessionBeClosed(CancellationToken token = default)
    {
      if (Options == null || Options.Payment == null || Options.Payment.Configs == null)
        return Task.FromResult(false);

      bool result = true;

      var configs = Options.Payment.Configs.Where(c => payments.Contains(c.Type)).ToList();
      //Check that config has all types
      if (configs.Count < payments.Count)
        result = false;
      //Check that every type sesssio can be closed
      foreach (var config in configs)
        result = result && config.CanSessionBeClosed;
      return Task.FromResult(result);
    }

    /// <summary>
    /// Unlike CanSessionBeClosed, this returns true when the options are missing.
    /// </summary>
    public Task<bool> CanRefund(CancellationToken token = default)
    {
      if (Options == null || Options.Payment == null || Options.Payment.Configs == null)
        return Task.FromResult(true);

      bool result = true;

      var configs = Options.Payment.Configs.Where(c => payments.Contains(c.Type)).ToList();
      //Check that config has all types
      if (configs.Count < payments.Count)
        result = false;
      //Check that every type can be refunded
      foreach (var config in configs)
        result = result && config.CanRefund;
      return Task.FromResult(result);
    }

    public Task<bool> IsAlive(CancellationToken token = default) => Task.FromResult(true);

    public override Task<bool> IsAvailable(CancellationToken token = default) => Task.FromResult(Options.Payment.IsAvailable);

    public Task<bool> CloseSession(CancellationToken token = default)
    {
      // The log line and the cleared type list apply even when SessionEndPossible is false. In
      // that case the status stays unchanged.
      CheckCurrentStatus(new() { EPaymentStatus.Opened, EPaymentStatus.Error, EPaymentStatus.Suspended });
      File.AppendAllLines(file, new string[] { "closed" });

      payments.Clear();
      var ok = Options.Payment.SessionEndPossible;
      if (ok)
      {
        // Cancelling stops a pending HandlePaymentTransaction, so no insertion events follow a
        // close.
        if (PaymentSessionTokenSrc != null)
          PaymentSessionTokenSrc.Cancel();
        lastStatus = currentStatus;
        currentStatus = EPaymentStatus.Closed;
        // Availability is returned at once after a close, without the suspend delay.
        delay = DelayStatus.Finished;
      }
      return Task.FromResult(ok);
    }

    public Task<IList<DeviceData>> GetConfiguredPaymentDevices(CancellationToken token = default) => Task.FromResult(Options?.Payment?.PaymentTypes);

    public Task<decimal> GetInsertedAmount(CancellationToken token = default) => throw new NotImplementedException();

    public Task<(decimal min, decimal max)> GetMinMaxAmount(CancellationToken token = default) => throw new NotImplementedException();

    /// <summary>
    /// A Status set in the options overrides the simulated state.
    /// </summary>
    public Task<EPaymentStatus> GetStatus(CancellationToken token = default)
    {
      if (Options?.Payment?.Status != null)
        return Task.FromResult(Options.Payment.Status.Value);
      return Task.FromResult(currentStatus);
    }

    public Task<bool> OpenSession(decimal amount, List<EPaymentType> paymentTypes, CancellationToken token = default)
    {
      CheckCurrentStatus(new() { EPaymentStatus.Closed, EPaymentStatus.Error, EPaymentStatus.None });

      // This is rejected before anything is logged or stored.
      if (paymentTypes.Contains(EPaymentType.Free))
        throw new InvalidOperationException("Cannot open session with Free payment type");

      // Amount 12.5 logs as "opened(12.50)-" followed by the comma-joined types. The decimal
      // separator follows the current culture.
      File.AppendAllLines(file, new string[] { $@"opened({amount:0.00})-{String.Join(',',paymentTypes)}" });
      this.amount = amount;
      this.payments = new List<EPaymentType>(paymentTypes);

      var ok = Options.Payment.SessionOpenPossible;
      if (ok)
      {
        lastStatus = currentStatus;
        currentStatus = EPaymentStatus.Opened;
      }

      // This is not awaited. It runs synchronously up to its first await, so with PaymentError set
      // the status is already ERROR when this returns. It runs even when ok is false.
      HandlePaymentTransaction(amount, paymentTypes);

      return Task.FromResult(ok);
    }

    public Task<bool> RefundSession(decimal amount, CancellationToken token = default)
    {
      // The status is never changed here, and the log line is written whatever RefundPossible
      // says.
      CheckCurrentStatus(new() { EPaymentStatus.Suspended });

      File.AppendAllLines(file, new string[] { $@"refund({amount:0.00})" });
      return Task.FromResult(Options.Payment.RefundPossible);
    }

    public Task<bool> ResumeSession(decimal amount, List<EPaymentType> paymentTypes, CancellationToken token = default)
    {
      CheckCurrentStatus(new() { EPaymentStatus.Suspended });

      File.AppendAllLines(file, new string[] { $@"resumed({amount:0.00})-{String.Join(',',paymentTypes)}" });


      this.amount = amount;
      this.payments = new List<EPaymentType>(paymentTypes);

      var ok = Options.Payment.SessionResumePossible;
      if (ok)
      {
        lastStatus = currentStatus;
        currentStatus = EPaymentStatus.Opened;
      }

      HandlePaymentTransaction(amount, paymentTypes);

      return Task.FromResult(ok);
    }

    public Task SendInfo(string infos, CancellationToken token = default) => throw new NotImplementedException();

    public Task SetLanguage(string language, CancellationToken token = default) => throw new NotImplementedException();

    public Task<bool> SuspendSession(CancellationToken token = default)
    {
      CheckCurrentStatus(new() { EPaymentStatus.Opened });
      File.AppendAllLines(file, new string[] { $@"suspended" });

      var ok = Options.Payment.SessionSuspendPossible;
      if (ok)
      {
        lastStatus = currentStatus;
        currentStatus = EPaymentStatus.Suspended;
        // Arms the availability delay. The next GetAvailablePaymentDevices call starts the timer.
        delay = DelayStatus.Ready;
      }
      return Task.FromResult(ok);
    }

    /// <summary>
    /// While the delay is active this returns an empty list. Afterwards it returns AvailableTypes
    /// parsed as enum names, and an unknown name throws ArgumentException. If Options or Payment is
    /// null, the catch returns null.
    /// </summary>
    public Task<List<EPaymentType>> GetAvailablePaymentDevices(CancellationToken token = default)
    {
      try
      {
        if (Options.Payment.ReturnAvailableDelay > 0 && delay != DelayStatus.Finished)
        {
          if (delay == DelayStatus.Ready)
          {
            delay = DelayStatus.Going;
            // Not awaited. It sets Finished after ReturnAvailableDelay milliseconds.
            DelayAvailability(); //queue task will run async
          }
          return Task.FromResult(new List<EPaymentType>());
        }
        return Task.FromResult(Options?.Payment?.AvailableTypes?.Select(Enum.Parse<EPaymentType>).ToList());
      }
      catch (NullReferenceException)
      {
        return Task.FromResult(Options?.Payment?.AvailableTypes?.Select(Enum.Parse<EPaymentType>).ToList());
      }
    }

    public Task<bool> ForceInitialization(CancellationToken token = default)
    {
      try
      {
        return Task.FromResult(Options.Payment.ForceInitialization);
      }
      catch (Exception)
      {
        throw new Exception("problème dans la forceInit du simulator");
      }
    }

    public Task<bool> ForceOneInitialization(EPaymentType paymentType, CancellationToken token = default)
    {
      try
      {
        return Task.FromResult(Options.Payment.ForceOneInitialization);
      }
      catch (Exception)
      {
        throw new Exception("problème dans la forceInit du simulator");
      }
    }

    public Task<bool> IsInternetNeeded(EPaymentType paymentType, CancellationToken token = default) => throw new NotImplementedException();

    public Task<bool> AskIfTicketMissing(List<EPaymentType> paymentTypes, CancellationToken token = default) => Task.FromResult(Options?.Payment?.AskTicketMissing ?? true);


    public Task<decimal> GetCurrentCounterValue(CancellationToken token = default) => throw new NotImplementedException();

    /// <summary>
    /// Plays the insertion of money for one session. Starting a new one cancels the previous one,
    /// so only one runs at a time.
    /// </summary>
    private async Task HandlePaymentTransaction(decimal amount, List<EPaymentType> paymentTypes)
    {
      // A copy, so later changes to the caller's list leave this run untouched.
      var currentSessionTypes = paymentTypes.ToList();
      try
      {
        if (PaymentSessionTokenSrc != null)
          PaymentSessionTokenSrc.Cancel();
        var currentSessionTokenSrc = new CancellationTokenSource();
        PaymentSessionTokenSrc = currentSessionTokenSrc;

        if (Options.Payment.PaymentError)
        {
          lastStatus = currentStatus;
          currentStatus = EPaymentStatus.Error;
          // After PaymentErrorDelay, one refusal per type is raised and no money events follow.
          await Task.Delay(Options.Payment.PaymentErrorDelay, currentSessionTokenSrc.Token);
          foreach (var type in currentSessionTypes)
            OnPaymentRefusedEvent?.Invoke(type, "0");
          return;
        }

        // The amount is split equally between types. An empty list throws DivideByZeroException
        // here, inside the discarded task, so no events are raised.
        var paymentByType = amount / currentSessionTypes.Count;
        if (Options.Payment.FirstInsertionDelay > 0)
          await Task.Delay(Options.Payment.FirstInsertionDelay, currentSessionTokenSrc.Token);

        var slice = Options.Payment.AmountSlice;
        // Single shot: after one EnterAmoutIn delay each type reports its share, and
        // Closed is raised once per type.
        if (slice >= amount)
        {
          await Task.Delay(Options.Payment.EnterAmoutIn, currentSessionTokenSrc.Token);
          foreach (var type in currentSessionTypes)
          {
            OnMoneyInsertedEvent?.Invoke(type, "0", paymentByType);
            OnStatusChangedEvent?.Invoke(EPaymentStatus.Closed);
          }

        }
        else
        {
          //Progressive collection
          paymentByType = slice / currentSessionTypes.Count;
          // Each round reports slice/count per type. For example, amount 10, slice 4 and two types
          // give 2 per type per round over 3 rounds, 12 in total. A slice of zero or less never
          // reaches the amount, so the loop then ends only by cancellation. Only the event reports
          // Closed; currentStatus stays Opened.
          var enteredAmount = 0m;
          while (enteredAmount < amount)
          {
            await Task.Delay(Options.Payment.EnterAmoutIn, currentSessionTokenSrc.Token);
            foreach (var type in currentSessionTypes)
              OnMoneyInsertedEvent?.Invoke(type, "0", paymentByType);
            enteredAmount += slice;
          }
          OnStatusChangedEvent?.Invoke(EPaymentStatus.Closed);
        }
      }
      catch (TaskCanceledException ex)
      {
        // A new session or a close cancels this run, which ends quietly here.
        _logger.LogDebug(ex, "Payment session for {Amount} with {Types} has been canceled", amount, currentSessionTypes);
      }
    }

    public Task<IList<PaymentDevices>> GetDevices(CancellationToken token = default) => throw new NotImplementedException();


    public override async Task<bool> WaitForConnection(CancellationToken token = default)
    {
      // This delay takes no token, so it cannot be cancelled. A null Payment section connects.
      if (Options.Payment?.ConnectDelay > 0)
        await Task.Delay(Options.Payment.ConnectDelay);

      return Options.Payment is not null ? Options.Payment.CanConnect : true;
    }

    public Task<(decimal minAmount, decimal maxAmount)> GetMinMaxAmount(EPaymentType paymentType, CancellationToken token = default)
    {
      // Null Configs makes Array.Find throw ArgumentNullException.
      var config = Array.Find(Options.Payment.Configs, e => e.Type == paymentType);

      if (config is not null)
        return Task.FromResult((config.Min, config.Max));

      // A type with no config gets the full decimal range, meaning no limit.
      return Task.FromResult((decimal.MinValue, decimal.MaxValue));
    }

    public Task<decimal> GetTotalCounterValue(CancellationToken token = default) => throw new NotImplementedException();
    public Task<decimal> GetCounterValue(EPaymentType paymentType, CancellationToken token = default) => throw new NotImplementedException();
    public Task<bool> SetCounterValue(EPaymentType paymentType, decimal value, CancellationToken token = default) => throw new NotImplementedException();

    /// <summary>
    /// Throws a plain Exception naming the current status and the accepted ones.
    /// </summary>
    void CheckCurrentStatus(List<EPaymentStatus> waited)
    {
      if (!waited.Contains(currentStatus))
        throw new Exception($"Invalid payment status : current={currentStatus}, waited={String.Join(",", waited)}");
    }

    async Task DelayAvailability()
    {
      var delay = Options.Payment.ReturnAvailableDelay;
      if (delay > 0)
        await Task.Delay(delay);
      // The local delay shadows the field, hence this.delay.
      this.delay = DelayStatus.Finished;
    }

    /// <summary>
    /// This overload always succeeds. The one taking initCB throws.
    /// </summary>
    public async Task<bool> ReInitializeUnavailableDevices(CancellationToken token = default) => await Task.FromResult(true);
  }
}
