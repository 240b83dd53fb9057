/*
 * Wraps the generated gRPC payment client: Connect builds it over the base class's status channel,
 * and each request method forwards a device id, and an amount where needed, then unwraps one field
 * of the reply. CheckConnection pings the service and, once a ping returns, starts two background
 * server-streaming listeners unless they are already running. Each listener pushes incoming
 * messages into its concurrent queue and sets the matching auto-reset event, and the Wait methods
 * block on that event and dequeue one item. Calls other than IsAvailable throw
 * InvalidOperationException until Connect has succeeded.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using draveza.toolkit.Notifier;
using Draveza.Protos.CustomTypes;
using draveza.service.client;
using Draveza.Services;
using static Draveza.Services.SuperIoPayment;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using MoneyInsertedEvent = draveza.service.client.superIo.MoneyInsertedEvent;
using PaymentRefusedEvent = draveza.service.client.superIo.PaymentRefusedEvent;

namespace draveza.service.client.superIo
{
    public class SuperIoPaymentClient : DravezaServiceClient, ISuperIoPaymentClient
    {
        private readonly ILogger<draveza.services.client.SuperIoClient> _logger;

        /// <summary>
        /// Null until Connect succeeds; ThrowOnInvalidClient guards every use, which is why calls
        /// use the null-forgiving operator.
        /// </summary>
        private Draveza.Services.SuperIoPayment.SuperIoPaymentClient? _client;

        /// <summary>
        /// Non-null while the matching listener is running; the IfNeeded methods test it so only
        /// one stream per kind is opened, and it returns to null when the listener ends so a later
        /// CheckConnection restarts it.
        /// </summary>
        private CancellationTokenSource? _listenMoneyInsertedToken;
        private CancellationTokenSource? _listenPaymentRefused;

        /// <summary>
        /// Each reset event is set for each item enqueued in its matching queue, and again by a
        /// waiter that leaves items behind. A waiter is released by the event and then takes one
        /// item from the queue.
        /// </summary>
        private readonly AsyncAutoResetEvent _moneyInsertedResetEvent = new();
        private readonly AsyncAutoResetEvent _koResetEvent = new();
        private readonly ConcurrentQueue<MoneyInsertedEvent> _moneyInsertedEvents = new();
        private readonly ConcurrentQueue<PaymentRefusedEvent> _koEvents = new();

        public SuperIoPaymentClient(ILogger<draveza.services.client.SuperIoClient> logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// Failures, whether ConnectChannel returns false or anything throws, come back as false
        /// after logging, so the client stays null and later calls fail fast.
        /// </summary>
        public override bool Connect(string address, int port = 6012)
        {
            try
            {
                if (!this.ConnectChannel(address, port))
                {
                    return false;
                }

                this._client = new(this._statusChannel);
                return true;
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "Cannot connect Super IO client");
                return false;
            }
        }

        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            if (!await this.CheckConnection(token))
            {
                return false;
            }

            // CheckConnection returns false when the client is missing or the ping fails, so this
            // call only runs after a reachable ping; exceptions from this call itself are not
            // caught here.
            return (await this._client!.IsAvailableAsync(new Empty(), cancellationToken: token)).Data;
        }

        public async Task CloseAsync(string deviceId, CancellationToken token = default)
        {
            this.ThrowOnInvalidClient();
            await this._client!.CloseAsync(new SuperIoDeviceMessage { DeviceId = deviceId }, cancellationToken: token);
        }

        public async Task OpenAsync(string deviceId, decimal amount, CancellationToken token = default)
        {
            this.ThrowOnInvalidClient();
            await this._client!.OpenAsync(new SuperIoDeviceAmountMessage { DeviceId = deviceId, Amount = amount }, cancellationToken: token);
        }

        public async Task<bool> ResumeAsync(string deviceId, decimal amount, CancellationToken token = default)
        {
            this.ThrowOnInvalidClient();
            return (await this._client!.ResumeAsync(new SuperIoDeviceAmountMessage { DeviceId = deviceId, Amount = amount }, cancellationToken: token)).Data;
        }

        public async Task<bool> SuspendAsync(string deviceId, CancellationToken token = default)
        {
            this.ThrowOnInvalidClient();
            return (await this._client!.SuspendAsync(new SuperIoDeviceMessage { DeviceId = deviceId }, cancellationToken: token)).Data;
        }

        public async Task<SuperIoPaymentStatus> GetStatusAsync(string deviceId, CancellationToken token = default)
        {
            this.ThrowOnInvalidClient();
            return (await this._client!.GetStatusAsync(new SuperIoDeviceMessage { DeviceId = deviceId }, cancellationToken: token)).Status;
        }

        public async Task<MinMaxResult> GetMinMaxAmountAsync(string deviceId, CancellationToken token = default)
        {
            this.ThrowOnInvalidClient();
            var result = await this._client!.GetMinMaxAmountAsync(new SuperIoDeviceMessage { DeviceId = deviceId }, cancellationToken: token);
            // Copies the reply's Min and Max into a MinMaxResult so callers do not depend on the
            // generated message type.
            return new MinMaxResult(result.Min, result.Max);
        }

        public async Task<MoneyInsertedEvent?> WaitMoneyInsertedAsync(CancellationToken token = default)
        {
            await this._moneyInsertedResetEvent.WaitAsync(token);
            // Returns null if the waiter is released while the queue is already empty, for example
            // by a leftover signal after another waiter took the item.
            this._moneyInsertedEvents.TryDequeue(out MoneyInsertedEvent? ev);
            // Re-signalling when items remain keeps waiters flowing: with events A and B queued
            // and one signal pending, the first waiter takes A, sees B and sets the event, so the
            // next waiter gets B.
            if (!this._moneyInsertedEvents.IsEmpty)
            {
                this._moneyInsertedResetEvent.Set();
            }

            return ev;
        }

        public async Task<PaymentRefusedEvent?> WaitPaymentRefusedAsync(CancellationToken token = default)
        {
            // Same hand-off as WaitMoneyInsertedAsync, applied to the refused-payment queue and
            // event.
            await this._koResetEvent.WaitAsync(token);
            this._koEvents.TryDequeue(out PaymentRefusedEvent? ev);
            if (!this._koEvents.IsEmpty)
            {
                this._koResetEvent.Set();
            }

            return ev;
        }

        protected override async Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                this.ThrowOnInvalidClient();
                var ret = await this._client!.IsAliveAsync(new Empty(), cancellationToken: token);

                // Listeners start only after IsAliveAsync returns, even if its Data is false; if
                // the ping throws, no listener is started.
                this.StartListenMoneyInsertedIfNeeded();
                this.StartListenPaymentRefusedIfNeeded();

                return ret.Data;
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "Error when checking for Super IO client connection");
                return false;
            }
        }

        private void StartListenMoneyInsertedIfNeeded()
        {
            if (this._listenMoneyInsertedToken == null)
            {
                // Fire-and-forget; the token field is assigned before the first await inside
                // StartListenMoneyInsertedAsync, so a check made right after already sees it as
                // non-null.
                _ = this.StartListenMoneyInsertedAsync();
            }
        }

        private void StartListenPaymentRefusedIfNeeded()
        {
            if (this._listenPaymentRefused == null)
            {
                _ = this.StartListenPaymentRefusedAsync();
            }
        }

        private async Task StartListenMoneyInsertedAsync()
        {
            // Cancels any earlier source before replacing it, so a stale stream cannot keep
            // running beside the new one.
            this._listenMoneyInsertedToken?.Cancel();
            this._listenMoneyInsertedToken = new();

            try
            {
                await this.ListenMoneyInserted(this._listenMoneyInsertedToken.Token);
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "Error in StartListenMoneyInsertedAsync");
            }
            finally
            {
                // Runs whether the stream ended normally, was cancelled or failed, clearing the
                // field so the next CheckConnection opens a new stream.
                this._listenMoneyInsertedToken?.Cancel();
                this._listenMoneyInsertedToken?.Dispose();
                this._listenMoneyInsertedToken = null;
            }
        }

        private async Task StartListenPaymentRefusedAsync()
        {
            // Same lifecycle as StartListenMoneyInsertedAsync, for the refused-payment stream.
            this._listenPaymentRefused?.Cancel();
            this._listenPaymentRefused = new();

            try
            {
                await this.ListenPaymentRefused(this._listenPaymentRefused.Token);
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, "Error in StartListenPaymentRefusedAsync");
            }
            finally
            {
                // Clearing the field here lets StartListenPaymentRefusedIfNeeded restart the
                // stream on the next connection check.
                this._listenPaymentRefused?.Cancel();
                this._listenPaymentRefused?.Dispose();
                this._listenPaymentRefused = null;
            }
        }

        private async Task ListenMoneyInserted(CancellationToken token)
        {
            try
            {
                this.ThrowOnInvalidClient();

                // The using disposes the streaming call when the loop ends or throws; errors other
                // than cancellation reach StartListenMoneyInsertedAsync, which logs them.
                using var stream = this._client!.ListenMoneyInserted(new Empty(), cancellationToken: token);
                await foreach (var message in stream.ResponseStream.ReadAllAsync(token))
                {
                    this._logger.LogTrace("Money inserted : {Amount}", message.Amount);
                    this._moneyInsertedEvents.Enqueue(new(message.DeviceId, message.Amount));
                    // Set only after Enqueue, so a released waiter finds the item in the queue.
                    this._moneyInsertedResetEvent.Set();
                }
            }
            catch (OperationCanceledException ex)
            {
                this._logger.LogTrace(ex, "ListenMoneyInserted cancelled");
            }
        }

        private async Task ListenPaymentRefused(CancellationToken token)
        {
            try
            {
                this.ThrowOnInvalidClient();

                using var stream = this._client!.ListenPaymentRefused(new Empty(), cancellationToken: token);
                await foreach (var message in stream.ResponseStream.ReadAllAsync(token))
                {
                    this._logger.LogTrace("Payment refused : {Status}", message.Status);

                    // Enqueue comes before Set, so a waiter released by WaitPaymentRefusedAsync
                    // finds the event already in the queue.
                    this._koEvents.Enqueue(new(message.DeviceId, message.Status));
                    this._koResetEvent.Set();
                }
            }
            catch (OperationCanceledException ex)
            {
                this._logger.LogTrace(ex, "ListenPaymentRefused cancelled");
            }
        }

        /// <summary>
        /// Shared guard for the public calls and both listeners; inside CheckConnection its
        /// exception is caught and turned into false.
        /// </summary>
        private void ThrowOnInvalidClient()
        {
            if (this._client == null)
            {
                throw new InvalidOperationException("Cannot make call on client without calling Connect first");
            }
        }
    }
}
