namespace draveza.marketing.data
{
    public enum EDiscountItemType
    {
        /// <summary>
        /// Zero, so a field that is never set reads as Undefined.
        /// </summary>
        Undefined = 0,
        Order
    }
}
