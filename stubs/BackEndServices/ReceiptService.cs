// Stand-in for the receipt service (ServiceReceipt), which prints or e-mails the customer's
// receipt: not part of this repository. It prints nothing: it logs each receipt it is asked for
// and says it is accepted when it names a transaction and a method.
using System.Threading.Tasks;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging;

namespace BackEndServices
{
    public class ReceiptService : ServiceReceipt.ServiceReceiptBase
    {
        private readonly ILogger<ReceiptService> _logger;

        public ReceiptService(ILogger<ReceiptService> logger) => _logger = logger;

        private static Task<BoolMessage> Answer(bool data) => Task.FromResult(new BoolMessage { Data = data });

        public override Task<BoolMessage> IsAlive(Empty request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> IsAvailable(Empty request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> IsPrintingAvailable(Empty request, ServerCallContext context) => Answer(true);

        public override Task<BoolMessage> OutputReceipt(OutputReceiptMessage request, ServerCallContext context)
        {
            _logger.LogInformation("Receipt of transaction {Id} by {Method} {Parameters}", request.TransactionId, request.Method, request.Parameters);
            return Answer(request.TransactionId != "" && request.Method != "");
        }
    }
}
