using System;
using System.Threading.Tasks;
using draveza.service.superio.Infrastructure.Logging;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;

namespace draveza.service.superio.Infrastructure.Middlewares
{
    /// <summary>
    /// Logs the start, the end and the failure of every gRPC call by its method path. A failure
    /// goes on unchanged to gRPC.
    /// </summary>
    public class ExceptionInterceptor : Interceptor
    {
        private readonly ILogger<ExceptionInterceptor> _logger;

        public ExceptionInterceptor(ILogger<ExceptionInterceptor> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Only unary and server-streaming calls are logged; client-streaming and duplex calls go
        /// through the base Interceptor unlogged.
        /// </summary>
        public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
        {
            // Begin is logged before the call, so every end or error line follows a begin.
            _logger.LogRequestBegin(context.Method);
            try
            {
                var response = await continuation(request, context);
                _logger.LogRequestEnd(context.Method);
                return response;
            }
            catch (Exception ex)
            {
                _logger.LogRequestError(context.Method, ex);
                // A bare throw keeps the stack trace and lets gRPC turn the exception into the
                // call's status.
                throw;
            }
        }

        public override async Task ServerStreamingServerHandler<TRequest, TResponse>(TRequest request, IServerStreamWriter<TResponse> responseStream, ServerCallContext context, ServerStreamingServerMethod<TRequest, TResponse> continuation)
        {
            _logger.LogRequestBegin(context.Method);
            try
            {
                await continuation(request, responseStream, context);
                // End is logged only once the whole stream has been written.
                _logger.LogRequestEnd(context.Method);
            }
            catch (Exception ex)
            {
                _logger.LogRequestError(context.Method, ex);
                throw;
            }
        }
    }
}
