using draveza.model.Receipt;

using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client.receipt
{
    /*-----------------------------------------------------------------------------------*/

    public interface IReceiptClient : IDravezaServiceClient
    {
        /*-------------------------------------------------------------------------------*/
        /// <summary>
        /// Output the receipt
        /// </summary>
        /// <param name="transactionId">the id for the transaction</param> 
        /// <param name="method">the id of the method to use</param>
        /// <param name="parameters">the parameters to use</param> 
        /// <returns>true if printer is available</returns>
        public Task<bool> OutputReceiptAsync(string transactionId, string method, string parameters = null, CancellationToken token = default);

        /// <summary>
        /// Sends text to print directly to the hardware printer
        /// </summary>
        /// <param name="text">the text to print</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if correctly sent</returns>
        public Task<bool> PrintTextAsync(string text, CancellationToken token = default);

        /// <summary>
        /// Set the coupon text to print to the output
        /// </summary>
        /// <param name="text">the text to print</param>
        /// <param name="enabled">true to print the coupon</param>
        /// <returns>true if printer is available</returns>
        public Task<bool> SetPrintCouponAsync(string text, bool enabled, CancellationToken token = default);

        /// <summary>
        /// Checks if printing is available
        /// </summary>
        /// <returns>true if printer is available</returns>
        public Task<bool> IsPrintingAvailableAsync(CancellationToken token = default);

        /// <summary>
        /// Gets the printer infos
        /// </summary>
        /// <returns>the printer infos</returns>
        public Task<PrinterInfo> GetPrinterInfo(CancellationToken token = default);

        /// <summary>
        /// Adds a bank receipt data to send to Bo after payment
        /// </summary>
        /// <param name="bankReceipt">the bank receipt data</param>
        /// <param name="token">task cancellation token</param>
        /// <returns>true if correctly parsed and saved for later send</returns>
        public Task<bool> AddBankReceipt(string bankReceipt, CancellationToken token = default);
    }

    /*-----------------------------------------------------------------------------------*/
}
