namespace draveza.marketing.data
{
    public enum EMachineModel
    {
        /// <summary>
        /// Zero default. Any is a separate value from Undefined.
        /// </summary>
        Undefined = 0,
        Any,
        Revolution
    }
}
