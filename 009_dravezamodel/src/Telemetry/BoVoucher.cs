using Newtonsoft.Json;
using System;

namespace draveza.model.Telemetry
{
    public class AuthToken
    {
        [JsonProperty("token")]
        public string TokenValue { get; set; }
        /// <summary>
        /// The serializer skips this property, so every token read from JSON keeps the "Bearer"
        /// default.
        /// </summary>
        [JsonIgnore]
        public string Type { get; set; } = "Bearer";
    }

    public class BoVoucher
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("status")]
        public BoVoucherStatus Status { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }
    }
}
