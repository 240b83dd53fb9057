using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Net.Client;
using draveza.model;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.service.client
{
    /// <summary>
    /// Client for the statistics service. Every call first checks IsAlive. Failures are logged and
    /// returned as an empty string or null instead of thrown, so callers cannot tell "unreachable"
    /// from "nothing found".
    /// </summary>
    public class StatisticsClient : DravezaServiceClient, IStatisticsClient
    {
        private static StatisticsClient _instance;
        private ServiceStatistics.ServiceStatisticsClient _client;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static StatisticsClient Instance
        {
            get
            {
                return _instance ??= new StatisticsClient();
            }
        }

        public override bool Connect(string address, int port = 6000)
        {
            try
            {
                _logger.Info($"Connect statistics {address}:{port}");
                if (!ConnectChannel(address, port))
                {
					_logger.Fatal("Can't connect channel statistics");
					return false;
                }

				// Until this runs, _client is null, so CheckConnection throws inside its try and
				// returns false, and every call reports failure.
				this._client = new ServiceStatistics.ServiceStatisticsClient(_statusChannel);

				return true;
			}
			catch (Exception e)
			{
				_logger.Fatal($"Can't connect to statistics : {e}");
				return false;
			}
        }

        public async Task<bool> Disconnect()
        {
            return await base.DisconnectChannel();
        }

		public async override Task<bool> IsAvailable(CancellationToken token = default)
		{
			// Availability is asked only once IsAlive has answered true. This call has no
			// deadline, unlike the IsAlive check.
			if (!await CheckConnection(token))
				return false;

			try
            {
                var response = await _client.IsAvailableAsync(new Empty(), cancellationToken: token);
				return response.Data;
			}
			catch (Exception e)
			{
				_logger.Fatal($"IsAvailable failed for statistics : {e}");
				return false;
			}
		}

		protected async override Task<bool> CheckConnection(CancellationToken token = default)
		{
			try
			{
				// A service that hangs fails with DeadlineExceeded after 60 seconds. The catch
				// maps that to false.
				var response = await _client.IsAliveAsync(new Empty(), deadline: DateTime.UtcNow.AddSeconds(60), cancellationToken: token);
				return response.Data;
			}
			catch (Exception e)
			{
				_logger.Fatal($"IsAlive failed for statistics : {e}");
				return false;
			}
		}

		/// <summary>
		/// Returns the service-assigned id, or an empty string when the service is unreachable or
		/// the call throws. An empty id means nothing was recorded.
		/// </summary>
		public async Task<string> AddTransaction(StatisticsTransaction data, CancellationToken token = default)
        {
			if (!await CheckConnection(token))
				return string.Empty;

            try
            {
                // The payload is whatever StatisticsTransaction.ToString returns, sent as
                // TransactionJson.
                var message = new TransactionMessage { TransactionJson = data.ToString() };
                var response = await _client.AddTransactionAsync(message, cancellationToken: token);
                _logger.Info($"AddTransaction Id : {response.Id}");
                return response.Id;
            }
			catch (Exception e)
			{
                _logger.Fatal($"AddTransaction failed for statistics : {e}");
				return string.Empty;
			}
        }

		public async Task<StatisticsTransaction> GetLastTransaction(CancellationToken token = default)
		{
			if (!await CheckConnection(token))
				return null;

            try
			{
				var response = await _client.GetLastTransactionAsync(new Empty(), cancellationToken: token);

                StatisticsTransaction data = null;

                // An empty payload means no transaction exists. It yields null, the same as a
                // failure.
                if(!string.IsNullOrEmpty(response.Data))
                {
                    data = System.Text.Json.JsonSerializer.Deserialize<StatisticsTransaction>(response.Data);
                }

                _logger.Info($"GetLastTransaction Id : {data?.TransactionId}, Datetime = {data?.DateTime}");

                return data;
			}
			catch (Exception e)
			{
				_logger.Fatal($"GetLastTransaction failed for statistics : {e}");
				return null;
			}
		}

		public async Task<StatisticsTransaction> GetTransaction(string transactionId, CancellationToken token = default)
		{
			if (!await CheckConnection(token))
				return null;

            try
			{
				var message = new TransactionIdMessage { Id = transactionId };
				var response = await _client.GetTransactionAsync(message, cancellationToken: token);

                StatisticsTransaction data = null;

                if(!string.IsNullOrEmpty(response.Data))
                {
                    data = System.Text.Json.JsonSerializer.Deserialize<StatisticsTransaction>(response.Data);
                }

                _logger.Info($"GetTransaction Id : {transactionId}, Datetime = {data?.DateTime}");

                return data;
			}
			catch (Exception e)
			{
				_logger.Fatal($"GetTransaction failed for statistics : {e}");
				return null;
			}
		}

        public async Task<StatisticsData> GetTransactions(DateTime from, DateTime to, CancellationToken token = default)
        {
            if (!await CheckConnection(token))
                return null;

            try
            {
                // Seconds precision on a 24-hour clock. Fractional seconds and DateTime.Kind are
                // dropped, so from and to must already be in the zone the service compares
                // against.
                const string dateFormat = "yyyy-MM-dd HH:mm:ss";

                var fromStr = from.ToString(dateFormat);
                var toStr = to.ToString(dateFormat);

                _logger.Info("Getting - From " + fromStr + ", To " + toStr);

                var message = new StatisticsDateMessage { From = fromStr, To = toStr };
                var response = await _client.GetTransactionsAsync(message, cancellationToken: token);

                StatisticsData data = null;

                if(!string.IsNullOrEmpty(response.Data))
                {
                    data = System.Text.Json.JsonSerializer.Deserialize<StatisticsData>(response.Data);
                }

				_logger.Info($"GetTransactions - From {from}, To {to} => Count = {data?.Transactions?.Count}");

                return data;
            }
            catch (Exception e)
            {
                // Structured arguments keep from and to as separate log properties.
                _logger.Error(e, "GetTransactions failed for from {From} to {To}", from, to);
                return null;
            }
        }
    }
}
