using System.Threading;
using System.Threading.Tasks;
using draveza.model.Telemetry;

namespace draveza.toolkit.controllers
{
    /// <summary>
    /// The back office's vouchers, as BoVoucherProvider asks for them.
    /// </summary>
    public interface IBoController
    {
        Task<BoVoucher> GetVoucher(string code, CancellationToken token = default);
        Task BurnVoucher(string code, CancellationToken token = default);
    }
}
