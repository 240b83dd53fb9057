using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using draveza.model.Payment;
using draveza.service.client.superIo;
using draveza.service.superio.Infrastructure.Payments;
using draveza.service.superio.Services.Payment;
using Draveza.Services;
using static Draveza.Services.SuperIoPayment;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace draveza.service.superio.ApiEntries
{
    /// <summary>
    /// gRPC entry point for the payment devices. Each per-device call looks up its wrapper by the
    /// request's DeviceId and returns that wrapper's result. The listener calls merge the events
    /// from every wrapper into one stream.
    /// </summary>
    public class SuperIoPaymentGrpcService : SuperIoPaymentBase, IDisposable, IDravezaGrpcService
    {
        private readonly IPaymentWrapperFactory _wrapperFactory;
        private readonly ILogger<SuperIoPaymentGrpcService> _logger;
        private bool disposedValue;

        public SuperIoPaymentGrpcService(IPaymentWrapperFactory wrapperFactory, ILogger<SuperIoPaymentGrpcService> logger)
        {
            _wrapperFactory = wrapperFactory;
            _logger = logger;
        }

        #region IsAlive/IsAvailable
        /// <summary>
        /// Always answers true without touching any device. It only shows that the service itself
        /// responds; IsAvailable reports on the devices.
        /// </summary>
        public override Task<Draveza.Protos.CustomTypes.BoolMessage> IsAlive(Empty request, ServerCallContext context)
        {
            return Task.FromResult(new Draveza.Protos.CustomTypes.BoolMessage { Data = true });
        }

        /// <summary>
        /// Reports true only if every wrapper says it is available. With no wrappers registered it
        /// returns true.
        /// </summary>
        public override async Task<Draveza.Protos.CustomTypes.BoolMessage> IsAvailable(Empty request, ServerCallContext context)
        {
            var allAvailable = true;
            foreach (var cf330 in _wrapperFactory.PaymentWrappers)
            {
                // Once one wrapper reports false, the remaining wrappers are no longer queried.
                // Their checks are skipped, not run in parallel.
                if (allAvailable)
                    allAvailable &= await cf330.IsAvailableAsync(context.CancellationToken);
            }

            return new Draveza.Protos.CustomTypes.BoolMessage { Data = allAvailable };
        }
        #endregion IsAlive/IsAvailable

        #region Get/Set
        public override async Task<Draveza.Protos.CustomTypes.BoolMessage> Close(SuperIoDeviceMessage request, ServerCallContext context)
        {
            var wrapper = _wrapperFactory.GetWrapper(request.DeviceId);
            return new Draveza.Protos.CustomTypes.BoolMessage { Data = await wrapper.CloseAsync(context.CancellationToken) };
        }

        public override async Task<Draveza.Protos.CustomTypes.BoolMessage> Open(SuperIoDeviceAmountMessage request, ServerCallContext context)
        {
            var wrapper = _wrapperFactory.GetWrapper(request.DeviceId);
            return new Draveza.Protos.CustomTypes.BoolMessage { Data = await wrapper.OpenAsync(request.Amount, context.CancellationToken) };
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override async Task<Draveza.Protos.CustomTypes.BoolMessage> Resume(SuperIoDeviceAmountMessage request, ServerCallContext context)
        {
            var wrapper = _wrapperFactory.GetWrapper(request.DeviceId);
            return new Draveza.Protos.CustomTypes.BoolMessage { Data = await wrapper.ResumeAsync(request.Amount, context.CancellationToken) };
        }

        public override async Task<Draveza.Protos.CustomTypes.BoolMessage> Suspend(SuperIoDeviceMessage request, ServerCallContext context)
        {
            var wrapper = _wrapperFactory.GetWrapper(request.DeviceId);
            return new Draveza.Protos.CustomTypes.BoolMessage { Data = await wrapper.SuspendAsync(context.CancellationToken) };
        }

        public override async Task<Draveza.Protos.CustomTypes.BoolMessage> Refund(SuperIoDeviceAmountMessage request, ServerCallContext context)
        {
            var wrapper = _wrapperFactory.GetWrapper(request.DeviceId);
            return new Draveza.Protos.CustomTypes.BoolMessage { Data = await wrapper.RefundAsync(request.Amount, context.CancellationToken) };
        }

        public override async Task<SuperIoStatusMessage> GetStatus(SuperIoDeviceMessage request, ServerCallContext context)
        {
            var wrapper = _wrapperFactory.GetWrapper(request.DeviceId);
            // The cast keeps the numeric value unchanged, so EPaymentStatus and
            // SuperIoPaymentStatus must keep matching underlying values.
            return new SuperIoStatusMessage { Status = ConvertPaymentStatus(await wrapper.GetStatusAsync(context.CancellationToken)) };
        }

        public override async Task<SuperIoMinMaxMessage> GetMinMaxAmount(SuperIoDeviceMessage request, ServerCallContext context)
        {
            var wrapper = _wrapperFactory.GetWrapper(request.DeviceId);
            var result = await wrapper.GetMinMaxAmountAsync(context.CancellationToken);
            return new SuperIoMinMaxMessage { Min = result.Min, Max = result.Max };
        }

        #endregion Get/Set

        #region Listeners

        public override async Task ListenMoneyInserted(Empty request, IServerStreamWriter<SuperIoDeviceAmountMessage> responseStream, ServerCallContext context)
        {
            try
            {
                // The List makes each wrapper's ListenMoneyInsertionAsync get called once, here,
                // with the call's token. Merge then yields events from all devices in arrival
                // order, so events from different devices can interleave.
                var enumerables = new List<IAsyncEnumerable<CashingDoneEventArgs>>(_wrapperFactory.PaymentWrappers.Select(i => i.ListenMoneyInsertionAsync(context.CancellationToken)));
                await foreach (var listen in enumerables.Merge())
                    await responseStream.WriteAsync(new SuperIoDeviceAmountMessage { DeviceId = listen.DeviceId, Amount = listen.Amount }, context.CancellationToken);
            }
            catch (TaskCanceledException e)
            {
                // Cancellation of the call ends the stream as a normal completion and is logged
                // only at trace level. Other exceptions are not caught and reach the caller.
                _logger.LogTrace(e, "ListenMoneyInserted cancelled");
            }
        }

        public override async Task ListenPaymentRefused(Empty request, IServerStreamWriter<SuperIoPaymentRefusedMessage> responseStream, ServerCallContext context)
        {
            try
            {
                // Same fan-in as ListenMoneyInserted: one refusal sequence per wrapper, all bound
                // to this call's token.
                var enumerables = new List<IAsyncEnumerable<KoEventArgs>>(_wrapperFactory.PaymentWrappers.Select(i => i.ListenKoAsync(context.CancellationToken)));
                await foreach (var listen in enumerables.Merge())
                {
                    await responseStream.WriteAsync(new SuperIoPaymentRefusedMessage { DeviceId = listen.DeviceId }, context.CancellationToken);
                }
            }
            catch (TaskCanceledException e)
            {
                _logger.LogTrace(e, "ListenPaymentRefused canceled");
            }
        }

        /// <summary>
        /// A plain numeric cast with no range check, so a value missing from SuperIoPaymentStatus
        /// passes through unchanged.
        /// </summary>
        static SuperIoPaymentStatus ConvertPaymentStatus(EPaymentStatus status)
            => (SuperIoPaymentStatus)status;

        #endregion Listeners

        #region IDisposable implementation

        /// <summary>
        /// Releases nothing; the flag only makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion IDisposable implementation
    }
}
