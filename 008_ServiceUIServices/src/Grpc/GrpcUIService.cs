using System;
using System.Threading.Tasks;
using Grpc.Core;
using Draveza.Services;
using ServiceUI.Services.Tools;
using Google.Protobuf.WellKnownTypes;

namespace ServiceUI.Services.Grpc
{
    public class GrpcUIService : Draveza.Services.ServiceUI.ServiceUIBase
    {
        private IIsAliveService _isAliveService;


        public GrpcUIService(IIsAliveService isAliveService)
        {
            _isAliveService = isAliveService;
        }

        /// <summary>
        /// Answers true whenever the process can serve a gRPC call at all.
        /// </summary>
        public override async Task<UIBoolMessage> IsAlive(Empty request, ServerCallContext context)
        {
            return await Task.FromResult(new UIBoolMessage { Data = true });
        }

        public override async Task<UIBoolMessage> IsAvailable(Empty request, ServerCallContext context)
        {
            // Available only while the last check is under 15 seconds old, e.g. a check 20 s ago
            // gives false. LastCheck is compared against UTC time.
            return await Task.FromResult(new UIBoolMessage { Data = (DateTime.UtcNow.Subtract(_isAliveService.LastCheck).TotalSeconds < 15) });
        }

    }
}
