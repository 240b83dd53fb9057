using System.Collections.Generic;
using System.Text.Json;

namespace draveza.model
{
    public class StatisticsData
    {
        /// <summary>
        /// Uses a 24-hour clock (HH) and carries no time zone.
        /// </summary>
        public const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        public List<StatisticsTransaction> Transactions { get; set; }

        public StatisticsData()
        {
            Transactions = new List<StatisticsTransaction>();
        }

        /// <summary>
        /// Uses System.Text.Json default options, so property names stay PascalCase.
        /// </summary>
        public override string ToString()
        {
            return JsonSerializer.Serialize(this);
        }
    }
}
