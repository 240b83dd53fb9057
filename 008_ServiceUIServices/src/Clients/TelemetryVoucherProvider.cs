using draveza.model.Marketing;
using draveza.service.client;
using Microsoft.Extensions.Logging;
using ServiceUI.Services;
using System;
using System.Threading.Tasks;

namespace ServiceUI.Services.Clients
{
    /// <summary>
    /// Vouchers are fetched and burned through the telemetry client.
    /// </summary>
    public class TelemetryVoucherProvider : IVoucherProvider
    {
        private readonly ITelemetryClient _client;
        private readonly ILogger<TelemetryVoucherProvider> _logger;
        public TelemetryVoucherProvider(ITelemetryClient client, ILogger<TelemetryVoucherProvider> logger)
        {
            _client = client;
            _logger = logger;
        }

        public Task BurnVoucher(string code)
        {
            return _client.BurnVoucher(code);
        }

        public async Task<Voucher> GetVoucher(string code)
        {
            // The result stays null when the code is not found or the voucher is not available.
            Voucher voucher = null;
            var backoffice = await _client.GetVoucher(code);
            if (backoffice != null)
            {
                _logger.LogDebug("BoVoucher {Code} get : status : {Status}, amount : {Amount}", backoffice.Code, backoffice.Status, backoffice.Amount);
                if (backoffice.Status == draveza.model.Telemetry.BoVoucherStatus.Available)
                {
                    voucher = new Voucher
                    {
                        Amount = backoffice.Amount / 100,
                        Code = backoffice.Code
                    };
                }
            }

            return voucher;
        }
    }
}
