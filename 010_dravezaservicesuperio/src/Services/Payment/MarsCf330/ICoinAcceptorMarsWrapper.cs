namespace draveza.service.superio.Services.Payment.MarsCf330
{
    /// <summary>
    /// The Mars CF330 coin acceptor as a payment device; registered as an IPaymentWrapper too.
    /// </summary>
    public interface ICoinAcceptorMarsWrapper : IPaymentWrapper
    {
    }
}
