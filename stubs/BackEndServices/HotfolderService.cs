// Stand-in for the hot-folder service (ServiceHotfolder), which sends the kiosk's SMS and e-mails:
// not part of this repository. It sends nothing: it logs each message it is given and says it is
// accepted when it has somewhere to go.
using System.Threading.Tasks;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging;

namespace BackEndServices
{
    public class HotfolderService : ServiceHotfolder.ServiceHotfolderBase
    {
        private readonly ILogger<HotfolderService> _logger;

        public HotfolderService(ILogger<HotfolderService> logger) => _logger = logger;

        private static Task<BoolMessage> Answer(bool data) => Task.FromResult(new BoolMessage { Data = data });

        public override Task<BoolMessage> IsAlive(Empty request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> IsAvailable(HotfolderServiceMessage request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> SendSms(SmsMessage request, ServerCallContext context)
        {
            _logger.LogInformation("SMS to {Phone} in {Minutes} min: {Message}", request.PhoneNumber, request.MinuteDuration, request.Message);
            return Answer(request.PhoneNumber != "" && request.Message != "");
        }

        public override Task<BoolMessage> SendEmail(EmailMessage request, ServerCallContext context)
        {
            _logger.LogInformation("E-mail to {Address}: {Subject}", request.Address, request.Subject);
            return Answer(request.Address != "");
        }
    }
}
