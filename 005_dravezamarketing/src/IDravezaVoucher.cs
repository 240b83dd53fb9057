using draveza.marketing.data;

namespace draveza.marketing
{
    public interface IDravezaVoucher
    {
        /// <summary>
        /// Check if a given voucher is a valid promotional voucher cached in the system.
        /// </summary>
        /// <param name="voucher"></param>
        /// <returns></returns>
        bool IsValidVoucher(string voucher);

        /// <summary>
        /// Gets information about a promotional voucher cached in the system.
        /// </summary>
        /// <param name="voucher"></param>
        /// <returns></returns>
        VoucherInfo GetVoucherInfo(string voucher);

        /// <summary>
        /// Returns the discount rounded up to 0.1, or 0 when the voucher is not currently valid.
        /// </summary>
        decimal GetTotalDiscount(decimal rawTotalAmount, string voucher);
    }
}
