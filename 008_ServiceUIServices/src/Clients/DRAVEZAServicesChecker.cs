using draveza.model.Payment;
using draveza.service.client;
using Microsoft.Extensions.Logging;
using ServiceUI.Services.Clients.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Services.Clients
{
    /// <summary>
    /// Checks that every back-end client is connected, then checks payment. Only one check runs at
    /// a time.
    /// </summary>
    public class DRAVEZAServicesChecker : IServicesChecker
    {
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1);

        private readonly IEnumerable<IDravezaServiceClient> services;

        private readonly ILogger<DRAVEZAServicesChecker> logger;

        public bool AreServicesAvailable { get; set; }



        private readonly IPaymentClient _paymentClient;
        public DRAVEZAServicesChecker(IEnumerable<IDravezaServiceClient> services, ILogger<DRAVEZAServicesChecker> logger, IPaymentClient paymentClient)
        {
            this.services = services;
            this.logger = logger;
            _paymentClient = paymentClient;
        }

        public async Task<bool> IsAllServicesAvailable()
        {
            bool hasBeenLocked = false;
            try
            {
                // If a check is already running, the caller gets true at once and the check list
                // is not read.
                if (_lock.CurrentCount <= 0)
                {
                    // Already doing the job
                    return true;
                }

                await _lock.WaitAsync();
                // Records that the semaphore was taken, so the finally block releases it only in
                // that case.
                hasBeenLocked = true;

                // 1 - Pour chaque service on check s'il a été correctement instancié
                IEnumerable<IDravezaServiceClient> clients = services.Where(s => !(s is ITelemetryClient)).ToList();
                var valid = clients.Select(s =>
                {
                    var iFace = System.Array.Find(s.GetType().GetInterfaces(), i => !i.Name.Equals(nameof(IDravezaServiceClient), StringComparison.OrdinalIgnoreCase) && i.Name.EndsWith("Client"));
                    var name = iFace?.Name.Substring(1, iFace.Name.Length - 1).Replace("Client", "").ToLower();
                    return (publish: true, name);
                }).ToArray();
                if (valid.All(c => c.publish))
                {
                    logger.LogDebug("All services are correctly connected");

                    // 2 - Pour chaque service on check via WaitForConnection
                    var connected = clients.Select(s => (name: s.GetType().Name, result: s.WaitForConnection())).ToArray();
                    await Task.WhenAll(connected.Select(w => w.result)).ConfigureAwait(false);
                    if (connected.All(t => t.result.Result))
                    {
                        logger.LogDebug("All clients correctly wait for connection");

                        IEnumerable<Task<bool>> servicesAvailablesTasks = clients.Select(s => s.WaitForConnection());
                        List<Task<bool>> servicesAvailables = servicesAvailablesTasks.ToList();
                        await Task.WhenAll(servicesAvailables).ConfigureAwait(false);
                        AreServicesAvailable = servicesAvailables.All(t => t.Result);
                    }
                    else
                    {
                        logger.LogCritical("Some services doesn't answer to WaitForConnection (" + string.Join(",", connected.Where(c => !c.result.Result).Select(c => c.name)) + ")");
                        AreServicesAvailable = false;

                    }
                }
                else
                {
                    logger.LogCritical("Some services cannot be connected (" + string.Join(",", valid.Where(c => !c.publish).Select(c => c.name)) + ")");
                    AreServicesAvailable = false;

                }

                // Payment is queried only when every client has connected.
                if (AreServicesAvailable)
                    AreServicesAvailable = AreServicesAvailable && await IsPaymentAvailable();

                return AreServicesAvailable;
            }
            catch (System.Exception ex)
            {
                logger.LogError(ex, "Unable to check services health");
            }
            finally
            {
                if (hasBeenLocked)
                    _lock.Release();
            }

            // Reached only after an exception, so any failure is reported as false.
            return false;
        }

        /// <summary>
        /// Only the idle (None, Closed), error (Error, Unavailable) and ready (Initialized) statuses
        /// lead to an IsAvailable call. Any other status counts as available.
        /// </summary>
        private async Task<bool> IsPaymentAvailable()
        {
            bool result = true;
            EPaymentStatus status = await _paymentClient.GetStatus();
            List<EPaymentStatus> statusToBeCheck = new List<EPaymentStatus>() { EPaymentStatus.None, EPaymentStatus.Closed, EPaymentStatus.Error, EPaymentStatus.Unavailable, EPaymentStatus.Initialized };
            if (statusToBeCheck.Contains(status))
            {
                result = await _paymentClient.IsAvailable();
                if (!result)
                {
                    logger.LogCritical("Payment service not available !");
                }
            }

            return result;
        }

    }
}
