// Stand-in for the telemetry service (ServiceTelemetry), the kiosk's link to the back office: not
// part of this repository. It keeps in memory whether the kiosk paused it (a customer is there),
// which the launcher asks before a reboot. With no back office behind it, it knows no voucher and
// pushes no remote order.
using System.Threading.Tasks;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;

namespace BackEndServices
{
    public class TelemetryService : ServiceTelemetry.ServiceTelemetryBase
    {
        private volatile bool _paused;

        private static Task<BoolMessage> Answer(bool data) => Task.FromResult(new BoolMessage { Data = data });

        public override Task<BoolMessage> IsAlive(Empty request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> IsAvailable(Empty request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> Pause(Empty request, ServerCallContext context)
        {
            _paused = true;
            return Answer(true);
        }

        public override Task<BoolMessage> Resume(Empty request, ServerCallContext context)
        {
            _paused = false;
            return Answer(true);
        }

        public override Task<BoolMessage> IsPaused(Empty request, ServerCallContext context) => Answer(_paused);

        public override Task<TelemetryStringMessage> GetVoucher(TelemetryStringMessage request, ServerCallContext context) =>
            Task.FromResult(new TelemetryStringMessage());

        public override Task<BoolMessage> BurnVoucher(TelemetryStringMessage request, ServerCallContext context) => Answer(false);

        public override Task ListenRemoteOrder(Empty request, IServerStreamWriter<TelemetryStringMessage> responseStream, ServerCallContext context) =>
            Listeners<TelemetryStringMessage>.Idle(context.CancellationToken);
    }
}
