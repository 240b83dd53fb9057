// Stand-in for the payment service (ServicePayment; its base is 014's committed
// src/Services/ServicePaymentGrpc.cs), which drives the card terminal and the coin and bill
// acceptors: not part of this repository. Its devices are those of its settings. An opened
// session takes the amount asked (a resumed one, what the amount asked exceeds what the session
// holds) as a customer would pay it, by card at once, in cash one coin of 1.00 at a time (the rest
// last), and streams each payment to the ListenMoneyInserted listeners; the session's status goes
// to the ListenStatusChanged listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using draveza.model.configuration.payment;
using draveza.service.client;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging;

namespace BackEndServices
{
    public class PaymentService : ServicePayment.ServicePaymentBase
    {
        private const int InsertionDelayMs = 500;
        private const decimal CashPiece = 1.00m;

        private readonly List<DeviceData> _devices;
        private readonly ILogger<PaymentService> _logger;
        private readonly object _lock = new();
        private readonly Listeners<PaymentMoneyInsertedMessage> _money;
        private readonly Listeners<PaymentStatusMessage> _statuses;
        private ProtoEPaymentStatus _status = ProtoEPaymentStatus.None;
        private List<ProtoEPaymentType> _types = new();
        private decimal _inserted;
        /// <summary>
        /// What was paid since the last open or resume: a listener that joins late gets it first.
        /// </summary>
        private readonly List<PaymentMoneyInsertedMessage> _paidSinceStart = new();
        private CancellationTokenSource _collecting;

        public PaymentService(List<DeviceData> devices, ILogger<PaymentService> logger)
        {
            _devices = devices ?? new List<DeviceData>();
            _logger = logger;
            _money = new Listeners<PaymentMoneyInsertedMessage>(_lock);
            _statuses = new Listeners<PaymentStatusMessage>(_lock);
        }

        private static Task<PaymentBoolMessage> Answer(bool data) => Task.FromResult(new PaymentBoolMessage { Data = data });

        private IEnumerable<DeviceData> Usable => _devices.Where(d => d.Active && !d.Disabled);

        public override Task<PaymentBoolMessage> IsAlive(Empty request, ServerCallContext context) => Answer(true);

        public override Task<PaymentBoolMessage> IsAvailable(Empty request, ServerCallContext context) => Answer(Usable.Any());

        public override Task<PaymentStringMessage> GetConfiguredPaymentDevices(Empty request, ServerCallContext context) =>
            Task.FromResult(new PaymentStringMessage { Data = JsonSerializer.Serialize(_devices) });

        public override Task<PaymentTypeListMessage> GetAvailablePaymentDevices(Empty request, ServerCallContext context)
        {
            var reply = new PaymentTypeListMessage();
            reply.PaymentTypes.AddRange(Usable.Select(d => d.Type.ToProto()).Distinct());
            return Task.FromResult(reply);
        }

        /// <summary>
        /// A usable device of the type takes any amount; a type with none takes nothing.
        /// </summary>
        public override Task<PaymentMinMaxAmountMessage> GetMinMaxAmount(PaymentType request, ServerCallContext context)
        {
            var usable = Usable.Any(d => d.Type.ToProto() == request.PaymentType_);
            return Task.FromResult(new PaymentMinMaxAmountMessage { Min = 0m, Max = usable ? long.MaxValue : 0m });
        }

        public override Task<PaymentStatusMessage> GetStatus(Empty request, ServerCallContext context)
        {
            lock (_lock)
            {
                return Task.FromResult(new PaymentStatusMessage { Status = _status });
            }
        }

        public override Task<PaymentBoolMessage> OpenSession(PaymentOpenResumeMessage request, ServerCallContext context)
        {
            lock (_lock)
            {
                var idle = _status is ProtoEPaymentStatus.None or ProtoEPaymentStatus.Initialized or ProtoEPaymentStatus.Closed or ProtoEPaymentStatus.Error;
                if (idle)
                {
                    _inserted = 0;
                }

                var opened = idle && Start(request);
                _logger.LogInformation("Session opened for {Amount}: {Opened}", (decimal)request.Amount, opened);
                return Answer(opened);
            }
        }

        public override Task<PaymentBoolMessage> ResumeSession(PaymentOpenResumeMessage request, ServerCallContext context)
        {
            lock (_lock)
            {
                var resumed = _status == ProtoEPaymentStatus.Suspended && Start(request);
                _logger.LogInformation("Session resumed for {Amount}: {Resumed}", (decimal)request.Amount, resumed);
                return Answer(resumed);
            }
        }

        public override Task<PaymentBoolMessage> SuspendSession(Empty request, ServerCallContext context)
        {
            lock (_lock)
            {
                return Answer(_status == ProtoEPaymentStatus.Opened && Stop(ProtoEPaymentStatus.Suspended));
            }
        }

        public override Task<PaymentBoolMessage> CloseSession(Empty request, ServerCallContext context)
        {
            lock (_lock)
            {
                var inSession = _status is ProtoEPaymentStatus.Opened or ProtoEPaymentStatus.Suspended or ProtoEPaymentStatus.Error;
                return Answer(inSession && Stop(ProtoEPaymentStatus.Closed));
            }
        }

        /// <summary>
        /// A suspended session gives back at most what was paid in it.
        /// </summary>
        public override Task<PaymentBoolMessage> Refund(PaymentDecimalMessage request, ServerCallContext context)
        {
            lock (_lock)
            {
                decimal amount = request.Data;
                var refunded = _status == ProtoEPaymentStatus.Suspended && amount >= 0 && amount <= _inserted;
                if (refunded)
                {
                    _inserted -= amount;
                }

                _logger.LogInformation("Refund of {Amount}: {Refunded}", amount, refunded);
                return Answer(refunded);
            }
        }

        public override Task<PaymentBoolMessage> CanRefund(Empty request, ServerCallContext context)
        {
            lock (_lock)
            {
                return Answer(_status == ProtoEPaymentStatus.Suspended);
            }
        }

        /// <summary>
        /// Closing would keep the customer's money once some was paid.
        /// </summary>
        public override Task<PaymentBoolMessage> CanSessionBeClosed(Empty request, ServerCallContext context)
        {
            lock (_lock)
            {
                return Answer(_inserted == 0);
            }
        }

        /// <summary>
        /// The stand-in's devices print nothing, so no ticket can be missing.
        /// </summary>
        public override Task<PaymentBoolMessage> AskIfTicketMissing(PaymentTicketMissingMessage request, ServerCallContext context) => Answer(false);

        public override Task ListenMoneyInserted(Empty request, IServerStreamWriter<PaymentMoneyInsertedMessage> responseStream, ServerCallContext context) =>
            _money.Stream(() => _paidSinceStart, responseStream, context.CancellationToken);

        /// <summary>
        /// A listener first gets the current status, then each change.
        /// </summary>
        public override Task ListenStatusChanged(Empty request, IServerStreamWriter<PaymentStatusMessage> responseStream, ServerCallContext context) =>
            _statuses.Stream(() => new[] { new PaymentStatusMessage { Status = _status } }, responseStream, context.CancellationToken);

        /// <summary>
        /// The stand-in's devices neither refuse a payment nor send messages: these streams stay
        /// open, empty, until the client leaves.
        /// </summary>
        public override Task ListenPaymentRefused(Empty request, IServerStreamWriter<PaymentRefusedMessage> responseStream, ServerCallContext context) =>
            Listeners<PaymentRefusedMessage>.Idle(context.CancellationToken);

        public override Task ListenMessageReceived(Empty request, IServerStreamWriter<PaymentMessageReceivedMessage> responseStream, ServerCallContext context) =>
            Listeners<PaymentMessageReceivedMessage>.Idle(context.CancellationToken);

        /// <summary>
        /// Opens the session for the amount asked, if a usable device takes each type asked, and
        /// starts taking what the session does not hold yet.
        /// </summary>
        private bool Start(PaymentOpenResumeMessage request)
        {
            decimal amount = request.Amount;
            var types = request.PaymentTypes.ToList();
            if (amount < 0 || types.Count == 0 || types.Any(t => !Usable.Any(d => d.Type.ToProto() == t)))
            {
                return false;
            }

            _types = types;
            SetStatus(ProtoEPaymentStatus.Opened);
            _paidSinceStart.Clear();
            _collecting?.Cancel();
            var collecting = _collecting = new CancellationTokenSource();
            var type = types.Contains(ProtoEPaymentType.Card) ? ProtoEPaymentType.Card
                : types.Contains(ProtoEPaymentType.Coin) ? ProtoEPaymentType.Coin : types[0];
            var deviceId = Usable.First(d => d.Type.ToProto() == type).DeviceId;
            var due = amount - _inserted;
            _ = Task.Run(() => Collect(due, type, deviceId, collecting.Token));
            return true;
        }

        private async Task Collect(decimal amount, ProtoEPaymentType type, string deviceId, CancellationToken token)
        {
            try
            {
                while (amount > 0)
                {
                    await Task.Delay(InsertionDelayMs, token);
                    var piece = type == ProtoEPaymentType.Card ? amount : Math.Min(amount, CashPiece);
                    lock (_lock)
                    {
                        token.ThrowIfCancellationRequested();
                        amount -= piece;
                        _inserted += piece;
                        var paid = new PaymentMoneyInsertedMessage { PaymentType = type, DeviceId = deviceId, Amount = piece };
                        _paidSinceStart.Add(paid);
                        _money.Publish(paid);
                        _logger.LogInformation("{Piece} paid by {Type} ({Device})", piece, type, deviceId);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Suspended or closed before all was paid.
            }
        }

        private bool Stop(ProtoEPaymentStatus status)
        {
            _collecting?.Cancel();
            SetStatus(status);
            _logger.LogInformation("Session {Status}", status);
            return true;
        }

        private void SetStatus(ProtoEPaymentStatus status)
        {
            _status = status;
            _statuses.Publish(new PaymentStatusMessage { Status = status });
        }
    }

    /// <summary>
    /// The open server streams of one kind of event: each gets what is published while it is open.
    /// The owner publishes under the same lock.
    /// </summary>
    internal class Listeners<T>
    {
        private readonly object _lock;
        private readonly List<Channel<T>> _channels = new();

        public Listeners(object sharedLock) => _lock = sharedLock;

        public void Publish(T item)
        {
            lock (_lock)
            {
                _channels.ForEach(c => c.Writer.TryWrite(item));
            }
        }

        /// <summary>
        /// Writes what <paramref name="first"/> gives (read under the lock, so nothing is missed or
        /// sent twice), then what is published, until the client leaves.
        /// </summary>
        public async Task Stream(Func<IEnumerable<T>> first, IServerStreamWriter<T> writer, CancellationToken token)
        {
            var channel = Channel.CreateUnbounded<T>();
            lock (_lock)
            {
                foreach (var item in first())
                {
                    channel.Writer.TryWrite(item);
                }
                _channels.Add(channel);
            }

            try
            {
                await foreach (var item in channel.Reader.ReadAllAsync(token))
                {
                    await writer.WriteAsync(item, token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                lock (_lock)
                {
                    _channels.Remove(channel);
                }
            }
        }

        public static async Task Idle(CancellationToken token)
        {
            try
            {
                await Task.Delay(Timeout.Infinite, token);
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
