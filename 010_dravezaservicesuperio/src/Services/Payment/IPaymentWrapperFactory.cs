using System.Collections.Generic;

namespace draveza.service.superio.Services.Payment
{
    public interface IPaymentWrapperFactory
    {
        /// <summary>
        /// Enumerated again on each IsAvailable and listener call.
        /// </summary>
        IEnumerable<IPaymentWrapper> PaymentWrappers { get; }

        IPaymentWrapper GetWrapper(string deviceId);
    }
}
