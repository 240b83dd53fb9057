using draveza.service.client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using ServiceUI.Models.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServiceUI.Services.Clients
{
    /// <summary>
    /// Starts machines for orders placed remotely. It then confirms the order, saves a statistics
    /// transaction and reports payment accepted.
    /// </summary>
    public class RemoteOrderManager : IRemoteOrderManager
    {
        private readonly ITelemetryClient _telemetryClient;

        private readonly ILogger<RemoteOrderManager> _logger;

        private readonly IHardwareChecker _hardwareChecker;

        private readonly IHardwareClient _hardwareClient;


        private readonly IStatisticsClient _statsClient;
        public RemoteOrderManager(ITelemetryClient telemetryClient, ILogger<RemoteOrderManager> logger, IHardwareChecker hardwareChecker, IHardwareClient hardwareClient, IStatisticsClient statisticsClient)
        {
            _logger = logger;
            _telemetryClient = telemetryClient;
            _hardwareChecker = hardwareChecker;
            _hardwareClient = hardwareClient;
            _statsClient = statisticsClient;
        }

        public void Initialize()
        {
            // Removing the handler before adding it keeps repeated Initialize calls from
            // subscribing twice.
            _telemetryClient.RemoteOrderCreated -= OnRemoteOrderCreated;
            _telemetryClient.RemoteOrderCreated += OnRemoteOrderCreated;
        }

        #region IDisposable Support
        private bool disposedValue;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _telemetryClient.RemoteOrderCreated -= OnRemoteOrderCreated;
                }

                disposedValue = true;
            }
        }
        #endregion

        /// <summary>
        /// The handler is async void, so every failure must be caught here. Nothing reaches the
        /// event raiser.
        /// </summary>
        private async void OnRemoteOrderCreated(object sender, RemoteOrderCreatedEventArgs args)
        {
            try
            {
                var order = args.Order.Order;

                _logger.LogInformation("Remote order received : {Order}, program Id {ProgramId}", order.Id, order.ProgramId);
                IList<MachineUI> machineUIs = await _hardwareChecker.GetMachinesAsync();

                #region Machine Configuration
                if (args.Order.OrderLines == null || args.Order.OrderLines.Count == 0)
                {
                    _logger.LogCritical("No order lines for order {Id}", order.Id);
                    return;
                }
                if (args.Order.OrderLines.Count > 1)
                {
                    _logger.LogWarning("Order {Id} has multiple order lines. We use only the first one. List : {OrderLines}", order.Id, JsonConvert.SerializeObject(args.Order.OrderLines));
                }

                // Only the first order line is used. Any others are logged above and ignored.
                var orderLine = args.Order.OrderLines.First();
                string machineId = orderLine.MachineId.ToString();

                MachineUI machine = machineUIs.FirstOrDefault(m => m.Id == machineId);
                if (machine == null)
                {
                    _logger.LogCritical("Unkown machine id {Id} for remote order {OrderId}", machineId, order.Id);

                    return;
                }

                _logger.LogInformation("Order : {OrderId}, machine Id {MachineId}", order.Id, machineId);

                // An order is never started on a busy machine. It is logged and dropped.
                if (!machine.IsAvailable)
                {
                    _logger.LogWarning("machine {Id} is not available for remote order {OrderId}", machineId, order.Id);
                    return;
                }

                var programId = order.ProgramId;
                int dryDuration = 0;
                if (machine.Type == draveza.model.MachineType.Dryer)
                {
                    // A dryer program id must hold exactly one '-'. For example, "P3-40" gives
                    // program "P3" and a duration of 40.
                    var programAndDuration = order.ProgramId.Split('-');
                    if (programAndDuration.Length != 2)
                    {
                        _logger.LogCritical("Order {Id}, machine {MachineId}, Invalid program id for dryer : {ProgId}", order.Id, machineId, programId);
                        return;
                    }
                    programId = programAndDuration.First();
                    if (!int.TryParse(programAndDuration[1], out dryDuration))
                    {
                        _logger.LogCritical("Order {Id}, machine {MachineId}, Invalid duration for dryer : {ProgId}", order.Id, machineId, programId);
                        return;
                    }

                }

                ProgramUI program = machine.Programs.FirstOrDefault(p => p.Id == programId);
                if (program == null)
                {
                    _logger.LogCritical("Unkown program id {Id} for remote order {OrderId}", programId, order.Id);

                    return;
                }
                #endregion

                #region Start Machine
                bool success;
                if (machine.Type == draveza.model.MachineType.Washer)
                {
                    // From this point the machine is running, so later failures are only logged
                    // and nothing is undone.
                    success = await _hardwareClient.ActivateWasher(machineId, program.Id);
                }
                else
                {
                    success = await _hardwareClient.ActivateDryer(machineId, program.Id, dryDuration, false);
                }
                if (success)
                {
                    _logger.LogInformation("Program {ProgramId} on machine {MachineId} for order {OrderId} correctly started"
                        , order.ProgramId, machineId, order.Id);
                }
                else
                {
                    _logger.LogCritical("Cannot start program {ProgramId} on machine {MachineId} for order {OrderId}", order.ProgramId, machineId, order.Id);
                    return;
                }


                #endregion

                #region Set Order to processed
                try
                {
                    // If validation fails or throws, the statistics and the telemetry action are
                    // still sent.
                    success = await _telemetryClient.ValidateOrder(order.Id);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error while setting order {Id} to processed ", order.Id);
                    success = false;
                }
                if (success)
                {
                    _logger.LogDebug("Order {OrderId} correctly validated", order.Id);
                }
                else
                {
                    _logger.LogCritical("Cannot validate order {OrderId}", order.Id);
                }
                #endregion

                #region Save Statistics



                // Runs whether or not the order was validated.
                try
                {
                    success = await this.SaveStatistics(args.Order, machine, program, dryDuration);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error while saving stat for order {Id}", order.Id);
                    success = false;
                }
                if (!success)
                {
                    _logger.LogCritical("Cannot save stat for order {Id}", order.Id);

                }
                #endregion

                #region Create Telemetry Action
                // The payment-accepted action is sent even when the statistics were not saved.
                string content = @"{
                    ""ReturnAsReview"": false
                }";
                success = await _telemetryClient.CreateAction(new draveza.model.Telemetry.ActionData(string.Empty, string.Empty, draveza.model.Telemetry.ActionType.FinancialStatus, string.Empty, content, 0, false));
                if (!success)
                {
                    _logger.LogCritical("Cannot create financial status telemetry action");

                }
                #endregion


            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in OnRemoteOrderCreated ");

            }
        }

        private async Task<bool> SaveStatistics(draveza.model.Telemetry.RemoteOrder order, MachineUI selectedMachine
            , ProgramUI selectedProgram, int dryDuration)
        {
            _logger.LogInformation("Creating new stat for remote order");

            // TotalAmount is divided by 100. For example, 1250 gives 12.50.
            decimal totalAmount = (decimal)order.Order.TotalAmount / 100;
            draveza.model.StatisticsTransaction stat = new draveza.model.StatisticsTransaction()
            {
                DateTime = System.DateTime.Now,
                MoneyDetails = new List<draveza.model.MoneyDetails>
                {
                    new draveza.model.MoneyDetails
                    {
                        Amount = totalAmount, MeanOfPayment=draveza.model.Payment.EPaymentType.Online.ToString()
                    }
                },
                Model = selectedMachine.Model,
                ProgramId = order.Order.ProgramId.ToString(),
                Status = draveza.model.ExitStatus.Success,
                Type = selectedMachine.Type,
                Temperature = selectedProgram.Temperature
            };

            // With a single money detail, PayedPrice equals totalAmount.
            stat.PayedPrice = stat.MoneyDetails.Sum(m => m.Amount);

            if (selectedMachine.Type == draveza.model.MachineType.Washer)
            {
                stat.Options = selectedProgram.AddOns.Select(a => new draveza.model.MachineOption { OptionName = a.Name, OptionPrice = a.Price }).ToList();
                stat.Duration = selectedProgram.Duration.ToString();
                // For a washer, every add-on of the program is recorded and priced.
                stat.TotalPrice = selectedProgram.Price + selectedProgram.AddOns.Sum(a => a.Price);
            }
            else
            {
                // For a dryer, the add-on whose name is the duration, such as "40", is used. If no
                // add-on matches, First throws, and the order handler only logs the error.
                var selectedOption = selectedProgram.AddOns.First(a => a.Name == dryDuration.ToString());
                stat.Options = new List<draveza.model.MachineOption>() { new draveza.model.MachineOption { OptionName = selectedOption.Name, OptionPrice = selectedOption.Price } };
                stat.Duration = dryDuration.ToString();
                stat.TotalPrice = selectedProgram.Price + selectedOption.Price;
            }

            string id = await _statsClient.AddTransaction(stat);
            stat.TransactionId = id;
            // A null or empty id from the statistics client means the transaction was not saved.
            bool success = !string.IsNullOrEmpty(id);
            if (success)
            {
                _logger.LogDebug("RemoteOrder stat transaction saved with id {Id}", id);
            }

            return success;
        }
    }
}
