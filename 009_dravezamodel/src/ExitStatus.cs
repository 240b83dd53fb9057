namespace draveza.model
{
    /// <summary>
    /// Has no string converter, so it serializes as a number, with Success as 0.
    /// </summary>
    public enum ExitStatus
    {
        Success = 0,
        Crash,
        UserCancel,
        Timeout,
        /// <summary>
        /// The machine could not be started and the payment was refunded.
        /// </summary>
        Corrected
    }
}
