using System;

namespace draveza.marketing.data
{
    /// <summary>
    /// A snapshot built by GetVoucherInfo. IsValid is computed once and does not change with time.
    /// </summary>
    public class VoucherInfo
    {
        public bool IsValid { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string VoucherCode { get; set; }
        public EDiscountType DiscountType { get; set; }
        public decimal Discount { get; set; }
    }
}
