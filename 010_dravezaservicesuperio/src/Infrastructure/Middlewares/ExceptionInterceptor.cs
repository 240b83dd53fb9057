using System;
using System.Threading.Tasks;
using draveza.service.superio.Infrastructure.Logging;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;

namespace draveza.service.superio.Infrastructure.Middlewares
{
    /// <summary>
    /// Logs the start, the end and the failure of every gRPC call by its method path, and hands a
    /// failure to the client with its message and a status that tells its kind: InvalidArgument for
    /// an ArgumentException (e.g. an unknown device id), Unimplemented for an operation the device
    /// or the service does not offer (NotSupportedException, NotImplementedException), Internal for
    /// anything else. An RpcException and a cancelled call pass unchanged.
    /// </summary>
    public class ExceptionInterceptor : Interceptor
    {
        private readonly ILogger<ExceptionInterceptor> _logger;

        public ExceptionInterceptor(ILogger<ExceptionInterceptor> logger)
        {
            _logger = logger;
        }

        public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
        {
            _logger.LogRequestBegin(context.Method);
            try
            {
                var response = await continuation(request, context);
                _logger.LogRequestEnd(context.Method);
                return response;
            }
            catch (Exception ex) when (ex is not RpcException and not OperationCanceledException)
            {
                throw ToRpcException(context, ex);
            }
        }

        public override async Task ServerStreamingServerHandler<TRequest, TResponse>(TRequest request, IServerStreamWriter<TResponse> responseStream, ServerCallContext context, ServerStreamingServerMethod<TRequest, TResponse> continuation)
        {
            _logger.LogRequestBegin(context.Method);
            try
            {
                await continuation(request, responseStream, context);
                _logger.LogRequestEnd(context.Method);
            }
            catch (Exception ex) when (ex is not RpcException and not OperationCanceledException)
            {
                throw ToRpcException(context, ex);
            }
        }

        private RpcException ToRpcException(ServerCallContext context, Exception ex)
        {
            _logger.LogRequestError(context.Method, ex);
            var code = ex switch
            {
                ArgumentException => StatusCode.InvalidArgument,
                NotSupportedException or NotImplementedException => StatusCode.Unimplemented,
                _ => StatusCode.Internal,
            };
            return new RpcException(new Status(code, ex.Message, ex));
        }
    }
}
