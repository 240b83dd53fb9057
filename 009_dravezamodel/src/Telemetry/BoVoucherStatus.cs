namespace draveza.model.Telemetry
{
    /// <summary>
    /// Values start at 1, so a default value of 0 matches no member.
    /// </summary>
    public enum BoVoucherStatus
    {
        Available=1,
        Burned=2,
        Expired=3
    }
}
