using draveza.model.Marketing;

using System.Threading.Tasks;

namespace ServiceUI.Services
{
    /// <summary>
    /// Looks up a voucher by its code, and burns a voucher by its code.
    /// </summary>
    public interface IVoucherProvider
    {
        Task<Voucher> GetVoucher(string code);

        Task BurnVoucher(string code);
    }
}
