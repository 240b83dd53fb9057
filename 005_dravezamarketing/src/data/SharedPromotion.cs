namespace draveza.marketing.data
{
    public class SharedPromotion
    {
        /// <summary>
        /// static readonly, not const, so other assemblies read its value at run time.
        /// </summary>
        public static readonly string EnumsVersion = "0.0.1";
    }
}
