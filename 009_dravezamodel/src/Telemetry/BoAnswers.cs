using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;

namespace draveza.model.Telemetry
{
    public class BoMessageAnswere
    {
        [JsonProperty("message")]
        public Dictionary<string, string> Message { get; set; }
    }

    public class BoVoucherAnswer : BoMessageAnswere
    {
        [JsonProperty("voucher")]
        public BoVoucher Voucher { get; set; }
    }

    /// <summary>
    /// Extends RemoteOrder rather than BoMessageAnswere, so it declares the "message" key itself.
    /// </summary>
    public class BoOrderAnswer : RemoteOrder
    {
        [JsonProperty("message")]
        public Dictionary<string, string> Message { get; set; }
    }

    public record TokenResult(HttpResponseMessage Response, AuthToken Token);
}
