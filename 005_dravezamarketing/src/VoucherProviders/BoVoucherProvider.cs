using System.Threading.Tasks;
using draveza.model.Marketing;
using draveza.toolkit.controllers;

namespace draveza.marketing.VoucherProviders
{
    /// <summary>
    /// Forwards voucher calls to the back office controller.
    /// </summary>
    public class BoVoucherProvider : IVoucherProvider
    {
        private readonly IBoController _boController;
        
        public BoVoucherProvider(IBoController boController)
        {
            this._boController = boController;
        }

        public Task BurnVoucher(string code)
        {
            return _boController.BurnVoucher(code);
        }


        public async Task<Voucher> GetVoucher(string code)
        {
            // Only Amount is copied from the remote voucher. Code echoes the caller's input.
            draveza.model.Telemetry.BoVoucher remoteVoucher = await _boController.GetVoucher(code);
            
            return new Voucher()
            {
                Code = code, 
                Amount = remoteVoucher.Amount 
            };
        }
    }
}
