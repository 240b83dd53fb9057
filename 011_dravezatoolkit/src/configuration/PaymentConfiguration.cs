using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using NLog;

namespace draveza.toolkit.configuration
{
    /// <summary>
    /// System.Text.Json matches names case-sensitively by default, so JSON keys must read
    /// "ListCoin", "ListBill" and "Token". Missing keys keep the empty defaults.
    /// </summary>
    public class AcceptedMoney
    {
        public List<decimal> ListCoin { get; set; } = new();
        public List<decimal> ListBill { get; set; } = new();
        public TokenInfo Token { get; set; } = new();
    }
    
    public class TokenInfo

    {
        public bool Enabled { get; set; }
        public decimal Value { get; set; }
    }

    public class PaymentConfiguration : IPaymentConfiguration
    {
        private static readonly string _confPath = "services\\payment\\configurationMoney.json";
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private static readonly IProjectInformations _projectInformations = ProjectInformations.Instance;
        /// <summary>
        /// Static, so it is shared by all instances and loaded by the first constructor that finds
        /// it null. It stays null after a failed load, and the next construction retries.
        /// </summary>
        private static AcceptedMoney _data;

        public PaymentConfiguration()
        {
            if (_data is null)
            {
                Get(_confPath);    
            }
        }

        public string ConfFilePath { get; set; }

        public AcceptedMoney GetMoneyConfiguration()
        {
            return _data;
        }

        private void Get(string filename)
        {
            try
            {
                // Both separators are normalised so the backslash path resolves on any OS.
                filename = filename.Replace('\\', Path.DirectorySeparatorChar);
                filename = filename.Replace('/', Path.DirectorySeparatorChar);
                var content = File.ReadAllText(_projectInformations.GetConfigurationFile(filename));
                _data = JsonSerializer.Deserialize<AcceptedMoney>(content);
            }
            catch (System.Exception e)
            {
                // The error is only logged. GetMoneyConfiguration then returns whatever _data
                // already held.
                _logger.Error(e);
            }
        }
    }
}
