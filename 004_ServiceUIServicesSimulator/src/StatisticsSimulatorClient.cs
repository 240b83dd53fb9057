using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using draveza.model;
using draveza.service.client;
using sources.ServiceUI.Services.Simulator.Opts.OptionsProvider;

namespace ServiceUI.Services.Simulator
{
    public class StatisticsSimulatorClient : SimulatorClientBase, IStatisticsClient
    {
        /// <summary>
        /// The indented serializer options apply to every transaction later written to stats.json.
        /// </summary>
        public StatisticsSimulatorClient(ISimulatorOptionsProvider simulatorOptions) : base(simulatorOptions, simulatorOptions.SimulatorOptions.Statistics)
        {
            SerializerOptions = new JsonSerializerOptions
            {
                WriteIndented = true
            };
        }

        /// <summary>
        /// Static, so every instance shares one store. Ids are fresh GUIDs, so Add does not meet a
        /// duplicate key.
        /// </summary>
        private static Dictionary<string, StatisticsTransaction > transactions = new Dictionary<string, StatisticsTransaction>();
        private static StatisticsTransaction last;


        public JsonSerializerOptions SerializerOptions { get; set; }

        public Task<string> AddTransaction(StatisticsTransaction transaction, CancellationToken token = default)
        {
            last = transaction;
            var id = Guid.NewGuid().ToString();
            if (!Directory.Exists("/draveza/simulator/statistics"))
            {
                Directory.CreateDirectory("/draveza/simulator/statistics/");
            }
            var path = "/draveza/simulator/statistics/stats.json";
            // Overwritten on each call, so the file holds only the latest transaction while memory
            // keeps all of them.
            File.WriteAllText(path, JsonSerializer.Serialize(transaction, SerializerOptions));
            transactions.Add(id, transaction);
            return Task.FromResult(id);
        }

        public Task<StatisticsTransaction> GetLastTransaction(CancellationToken token = default)
        {
            // Null until the first AddTransaction call.
            return Task.FromResult(last); ;
        }

        public Task<StatisticsTransaction> GetTransaction(string transactionId, CancellationToken token = default)
        {
            // An unknown id gives the default pair, whose Value is null.
            return Task.FromResult(transactions.FirstOrDefault(t => t.Key == transactionId).Value);
        }

        public Task<StatisticsData> GetTransactions(DateTime from, DateTime to, CancellationToken token = default)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> IsAvailable(CancellationToken token = default)
        {
            // Reports the flag at once, without the connect delay.
            return Task.FromResult(Options.Statistics.IsAvailable);
        }

        public override async Task<bool> WaitForConnection(CancellationToken token = default)
        {
            if (Options == null || Options.Statistics == null)
            {
                return true;
            }
            
            if (Options?.Statistics?.ConnectDelay > 0)
            {
                // In milliseconds. No token is passed, so this wait cannot be cancelled.
                await Task.Delay(Options.Statistics.ConnectDelay);
            }

            return Options.Statistics.CanConnect;
        }
    }
}
