using System;
using System.Collections.Generic;
using System.Linq;

namespace draveza.service.superio.Services.Payment
{
    public class PaymentWrapperFactory : IPaymentWrapperFactory
    {
        public PaymentWrapperFactory(IEnumerable<IPaymentWrapper> paymentWrappers)
        {
            PaymentWrappers = paymentWrappers;
        }

        public IEnumerable<IPaymentWrapper> PaymentWrappers { get; private set; }

        public IPaymentWrapper GetWrapper(string deviceId)
        {
            // Device ids are compared with ordinal, case-sensitive string equality. If several
            // wrappers share an id, the first one in the sequence wins.
            var wrapper = PaymentWrappers.FirstOrDefault(p => p.DeviceId == deviceId);
            if (wrapper == null)
            {
                // The list of available ids is built by enumerating the wrappers again.
                throw new ArgumentException($"No payment wrapper with device id {deviceId}. Available ids : {string.Join(", ",PaymentWrappers.Select(p => p.DeviceId))}", nameof(deviceId));    
            }
            return wrapper;
        }
    }
}
