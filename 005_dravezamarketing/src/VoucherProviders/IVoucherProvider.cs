using System.Threading.Tasks;
using draveza.model.Marketing;

namespace draveza.marketing.VoucherProviders
{
    public interface IVoucherProvider
    {
        Task<Voucher> GetVoucher(string code);
        /// <summary>
        /// An explicit public on an interface member is the same as the implicit default.
        /// </summary>
        public Task BurnVoucher(string code);
    }
}
