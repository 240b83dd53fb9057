using draveza.model;
using System;

namespace ServiceUI.Services.Tools
{
    public static class StatisticsTransactionExtensions
    {
        /// <summary>
        /// Only DateTime is copied, and every other property keeps its default.
        /// </summary>
        public static StatisticsTransaction Clone(this StatisticsTransaction transaction)
        {
            return new StatisticsTransaction()
            {
                DateTime = transaction.DateTime,
            };
        }
    }
}
