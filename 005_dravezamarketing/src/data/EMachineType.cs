namespace draveza.marketing.data
{
    public enum EMachineType
    {
        /// <summary>
        /// Zero default. Any is a separate value from Undefined.
        /// </summary>
        Undefined = 0,
        Any,
        Laundry
    }
}
