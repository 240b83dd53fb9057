namespace ServiceUI.Services.Simulator
{
    /// <summary>
    /// Visible only within this assembly; members take values 0, 1, 2 in declared order.
    /// </summary>
    internal enum DelayStatus
    {
        Finished,
        Going,
        Ready,
    }
}
