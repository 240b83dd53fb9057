using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using draveza.model;
using Draveza.Services;
using draveza.service;
using NLog;
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client.receipt
{
    /// <summary>
    /// Each call catches its own exceptions, logs them at Fatal (AddBankReceipt logs at Error), and
    /// reports failure as false or null. Instance creates one shared object on first use.
    /// </summary>
    public class ReceiptClient : DravezaServiceClient, IReceiptClient
    {
        private ServiceReceipt.ServiceReceiptClient? _client;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private static ReceiptClient _instance;

        public static ReceiptClient Instance => _instance ?? (_instance = new ReceiptClient());

        /// <summary>
        /// The default port is 6000. The typed client is created only after the channel connects.
        /// </summary>
        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                _logger.Info($"Connect receipt {address}:{port}");

                if (!ConnectChannel(address, port))
                {
                    _logger.Fatal("Can't connect channel statistics");
                    return false;
                }

                _client = new ServiceReceipt.ServiceReceiptClient(_statusChannel);

                return true;
            }
            catch (Exception ex)
            {
                _logger.Fatal($"Can't connect to receipt : {ex}");
                return false;
            }
        }

        public async Task<bool> Disconnect()
        {
            return await DisconnectChannel();
        }

        /// <summary>
        /// The liveness check comes first. If it fails, IsAvailableAsync is never called.
        /// </summary>
        public override async Task<bool> IsAvailable(CancellationToken token = default)
        {
            if (!await CheckConnection(token))
            {
                return false;
            }

            try
            {
                return (await _client.IsAvailableAsync(new Empty(), cancellationToken: token)).Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"IsAvailable failed for receipt : {e}");
                return false;
            }
        }

        /// <summary>
        /// The 60-second deadline is computed from the time of the call. A null client throws
        /// inside the try, so it also returns false.
        /// </summary>
        protected override async Task<bool> CheckConnection(CancellationToken token = default)
        {
            try
            {
                return (await _client!.IsAliveAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(60), cancellationToken: token)).Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"CheckConnection failed for receipt : {e}");
                return false;
            }
        }

        public async Task<bool> OutputReceiptAsync(string transactionId, string method, string? parameters = null, CancellationToken token = default)
        {
            try
            {
                var ret = await _client.OutputReceiptAsync(new OutputReceiptMessage
                {
                    TransactionId = transactionId, Method = method, Parameters = parameters ?? ""
                }, cancellationToken: token);

                _logger.Info("Output receipt for transaction Id " + transactionId + " with method " + method);
                return ret.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"OutputReceipt failed for transaction {transactionId} : {e}");
                return false;
            }
        }

        public async Task<bool> PrintTextAsync(string text, CancellationToken token = default)
        {
            try
            {
                var ret = await _client.PrintTextAsync(new PrintTextMessage
                {
                    Text = text,
                }, cancellationToken: token);

                _logger.Info("PrintTextAsync text");
                return ret.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"PrintTextAsync failed : {e}");
                return false;
            }
        }

        public async Task<bool> SetPrintCouponAsync(string text, bool enabled, CancellationToken token = default)
        {
            try
            {
                var ret = await _client.SetPrintCouponAsync(new OutputCouponMessage
                {
                    Text = text,
                    Enabled = enabled
                }, cancellationToken: token);

                _logger.Info("Set coupon");
                return ret.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"SetCoupon failed : {e}");
                return false;
            }
        }

        /// <summary>
        /// The explicit null check logs a clearer reason than the exception CheckConnection would
        /// catch. Printing availability is asked only after liveness succeeds.
        /// </summary>
        public async Task<bool> IsPrintingAvailableAsync(CancellationToken token = default)
        {
            try
            {
                if (_client == null)
                {
                    _logger.Fatal("IsPrintingAvailable - receipt client not connected");
                    return false;
                }

                if (!await CheckConnection(token))
                {
                    return false;
                }

                var ret = await _client.IsPrintingAvailableAsync(new Empty());
                _logger.Info($"IsPrintingAvailable: {ret.Data}");
                return ret.Data;
            }
            catch (Exception e)
            {
                _logger.Fatal($"IsPrintingAvailable failed : {e}");
                return false;
            }
        }

        /// <summary>
        /// An empty Data string means no printer details, and the method returns null. Malformed
        /// JSON is caught and also returns null.
        /// </summary>
        public async Task<model.Receipt.PrinterInfo?> GetPrinterInfo(CancellationToken token = default)
        {
            try
            {
                var ret = await _client.GetPrinterInfoAsync(new Empty());
                _logger.Info("GetPrinterInfo: " + ret.Data);

                model.Receipt.PrinterInfo? info = null;

                if (!string.IsNullOrEmpty(ret.Data))
                {
                    info = JsonSerializer.Deserialize<model.Receipt.PrinterInfo>(ret.Data);
                }
                return info;
            }
            catch (Exception e)
            {
                _logger.Fatal($"GetPrinterInfo failed : {e}");
                return null;
            }
        }

        /// <summary>
        /// The result is logged through a structured template, so Data fills the Result
        /// placeholder.
        /// </summary>
        public async Task<bool> AddBankReceipt(string bankReceipt, CancellationToken token = default)
        {
            try
            {
                ReceiptDataMessage data = new ReceiptDataMessage {Data = bankReceipt};
                var ret = await _client.AddBankReceiptAsync(data);
                _logger.Info("AddBankReceipt: {Result}", ret.Data);
                return ret.Data;
            }
            catch (Exception e)
            {
                _logger.Error(e, "AddBankReceipt failed");
                return false;
            }
        }
    }
}
