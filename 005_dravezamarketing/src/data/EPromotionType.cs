namespace draveza.marketing.data
{
    public enum EPromotionType
    {
        /// <summary>
        /// Zero, so an unset promotion type reads as Undefined.
        /// </summary>
        Undefined = 0,
        Any,
        Order,
        ProductItem,
        ProductType,
        ProductsBundle
    }
}
