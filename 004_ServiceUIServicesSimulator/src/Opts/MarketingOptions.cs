using System.Collections.Generic;
using draveza.marketing.data;

namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Not a ServiceBaseOptions, so it has no connect delay or availability flags.
    /// </summary>
    public class MarketingOptions
    {
        public bool UseRealVouchers { get; set; }
        public IEnumerable<VoucherInfo> Vouchers { get; set; }
    }
}
