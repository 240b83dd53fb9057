using draveza.model.configuration.taxation;
using draveza.model.Payment;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace draveza.model
{
    /// <summary>
    /// One sale record. Prices are decimal, but PromotionAmount, Temperature and Duration are kept
    /// as text.
    /// </summary>
    public class StatisticsTransaction
    {
        public string TransactionId { get; set; }
        public string TransactionParentId { get; set; }
        public DateTime DateTime { get; set; }
        public string LaundryName { get; set; }
        public string Model { get; set; }

        public MachineType Type { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal PayedPrice { get; set; }
        public decimal PreviousPayedPrice { get; set; }
        public string PromotionCode { get; set; }
        public string PromotionAmount { get; set; }
        public string ProgramId { get; set; }
        public string Temperature { get; set; }
        public string Duration { get; set; }
        public bool ReceiptReclaimed { get; set; }
        public string ReceiptType { get; set; }
        public string ReceiptEmail { get; set; }
        public string ReceiptEmailLocalSymbol { get; set; }

        public List<MachineOption> Options { get; set; }

        public List<MoneyDetails> MoneyDetails { get; set; }

        public OptinType Optin { get; set; }
        public ExitStatus Status { get; set; }

        /// <summary>
        /// Options and MoneyDetails are not initialised, so they serialize as null when unset.
        /// </summary>
        public override string ToString()
        {
            return JsonSerializer.Serialize(this);
        }
    }

    public class MachineOption
    {
        public string OptionName { get; set; }
        public decimal OptionPrice { get; set; }
    }

    public class MoneyDetails
    {
        public string MeanOfPayment { get; set; }
        public decimal Amount { get; set; }
    }

    public class OptinType
    {
        public bool Accepted { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
    }
}
