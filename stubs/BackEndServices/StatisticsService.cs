// Stand-in for the statistics service (ServiceStatistics), which keeps the laundry's sales for the
// back office: not part of this repository. It keeps the transactions it is sent in memory, gives
// each an id, and answers from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using draveza.model;
using Draveza.Protos.CustomTypes;
using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;

namespace BackEndServices
{
    public class StatisticsService : ServiceStatistics.ServiceStatisticsBase
    {
        private readonly List<StatisticsTransaction> _transactions = new();

        private static Task<StringMessage> Answer(object data) => Task.FromResult(new StringMessage { Data = data?.ToString() ?? "" });

        public override Task<BoolMessage> IsAlive(Empty request, ServerCallContext context) => Task.FromResult(new BoolMessage { Data = true });

        public override Task<BoolMessage> IsAvailable(Empty request, ServerCallContext context) => Task.FromResult(new BoolMessage { Data = true });

        public override Task<TransactionIdMessage> AddTransaction(TransactionMessage request, ServerCallContext context)
        {
            var transaction = JsonSerializer.Deserialize<StatisticsTransaction>(request.TransactionJson);
            lock (_transactions)
            {
                transaction.TransactionId = (_transactions.Count + 1).ToString(CultureInfo.InvariantCulture);
                _transactions.Add(transaction);
            }
            return Task.FromResult(new TransactionIdMessage { Id = transaction.TransactionId });
        }

        public override Task<StringMessage> GetLastTransaction(Empty request, ServerCallContext context)
        {
            lock (_transactions)
            {
                return Answer(_transactions.LastOrDefault());
            }
        }

        public override Task<StringMessage> GetTransaction(TransactionIdMessage request, ServerCallContext context)
        {
            lock (_transactions)
            {
                return Answer(_transactions.Find(t => t.TransactionId == request.Id));
            }
        }

        public override Task<StringMessage> GetTransactions(StatisticsDateMessage request, ServerCallContext context)
        {
            var from = DateTime.ParseExact(request.From, StatisticsData.DATE_FORMAT, CultureInfo.InvariantCulture);
            var to = DateTime.ParseExact(request.To, StatisticsData.DATE_FORMAT, CultureInfo.InvariantCulture);
            lock (_transactions)
            {
                var data = new StatisticsData();
                data.Transactions.AddRange(_transactions.Where(t => t.DateTime >= from && t.DateTime <= to));
                return Answer(data);
            }
        }
    }
}
