namespace draveza.marketing.data
{
    public enum EDiscountType
    {
        /// <summary>
        /// The value used when the discountType attribute is absent. It yields no discount.
        /// </summary>
        Undefined = 0,
        Percentage,
        Amount
    }
}
