namespace draveza.toolkit
{
    /// <summary>
    /// Result of <see cref="IPeakHours.CheckPeakHourNow"/>.
    /// </summary>
    public enum PeakHour
    {
        OffPeak,
        Peak
    }
}
