using System;

namespace draveza.service
{
    /// <summary>
    /// A gRPC service of a draveza program. Disposable, so that the scope of each call releases
    /// what the service hooked on the service core.
    /// </summary>
    public interface IDravezaGrpcService : IDisposable
    {
    }
}
