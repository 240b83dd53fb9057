using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace draveza.model.Telemetry
{
    public class RemoteOrder
    {
        [JsonProperty("order")]
        public Order Order { get; set; }

        [JsonProperty("order_line")]
        public List<OrderLine> OrderLines { get; set; }

        [JsonProperty("payment")]
        public List<OrderPaymentDetail> Payments { get; set; }

        /// <summary>
        /// Maps a status to its wire text. Any value not listed falls back to "UNKOWN", so a new
        /// enum member must be added here or it will not survive the round trip.
        /// </summary>
        public static string StatusToString(OrderStatus status)
        {
            return status switch
            {
                OrderStatus.PaymentAuthorized => "PAYMENT_AUTHORIZED",
                OrderStatus.Pending => "PENDING",
                OrderStatus.Unkown => "UNKOWN",
                _ => "UNKOWN",
            };
        }

        /// <summary>
        /// Reverse of StatusToString. The match is case-sensitive, so "pending", null or any other
        /// text yields Unkown. Keep these spellings identical to those in StatusToString, including
        /// "UNKOWN".
        /// </summary>
        public static OrderStatus StringToStatus(string statusStr)
        {
            return statusStr switch
            {
                "PAYMENT_AUTHORIZED" => OrderStatus.PaymentAuthorized,
                "PENDING" => OrderStatus.Pending,
                "UNKOWN" => OrderStatus.Unkown,
                _ => OrderStatus.Unkown,
            };
        }
    }

    public class Order
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("machine_id")]
        public int MachineId { get; set; }

        [JsonProperty("machine_serial")]
        public string MachineSerial { get; set; }

        [JsonProperty("program_id")]
        public string ProgramId { get; set; }

        [JsonProperty("customer_uuid")]
        public Guid CustomerUuid { get; set; }

        [JsonProperty("order_id")]
        public Guid OrderId { get; set; }

        [JsonProperty("total_amount")]
        public int TotalAmount { get; set; }

        /// <summary>
        /// Holds the raw wire text. StringToStatus turns it into an OrderStatus.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("created_at")]
        public OrderDate CreationDate { get; set; }

        [JsonProperty("updated_at")]
        public OrderDate LastUpdateDate { get; set; }
    }

    /// <summary>
    /// Date is read independently of TimezoneType and Timezone. This class does not combine them,
    /// so any caller that needs the zone must apply it.
    /// </summary>
    public class OrderDate
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("timezone_type")]
        public int TimezoneType { get; set; }

        [JsonProperty("timezone")]
        public string Timezone { get; set; }
    }

    public class OrderLine
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("item_label")]
        public string Label { get; set; }

        [JsonProperty("item_id")]
        public string ItemId { get; set; }

        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        [JsonProperty("amount")]
        public int Amount { get; set; }

        /// <summary>
        /// The JSON key here is "machine_number", while Order.MachineId reads "machine_id".
        /// </summary>
        [JsonProperty("machine_number")]
        public int MachineId { get; set; }
    }

    public class OrderPaymentDetail
    {
        [JsonProperty("payment_mode")]
        public string PaymentMode { get; set; }

        [JsonProperty("payment_id")]
        public string PaymentId { get; set; }

        [JsonProperty("amount")]
        public int Amount { get; set; }
    }
}
