namespace draveza.model.Telemetry
{
    public enum OrderStatus
    {
        /// <summary>
        /// Unkown is 0, the default; with no string converter, JSON carries numbers.
        /// </summary>
        Unkown=0,
        Pending=1,
        PaymentAuthorized=2
    }
}
