using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace VerifoneConfigurator.Data
{
    /// <summary>
    /// Root of the card terminal settings. Both properties carry Newtonsoft and System.Text.Json
    /// attributes, so either serializer maps them to the same camel-case keys.
    /// </summary>
    public class VerifoneData
    {
        [JsonProperty("global")]
        [JsonPropertyName("global")]
        public GlobalData Global { get; set; }

        [JsonProperty("merchantParams")]
        [JsonPropertyName("merchantParams")]
        public List<MerchantParamsData> MerchantParams { get; set; }
    }

    /// <summary>
    /// These properties carry no JSON name attributes, so their keys are the property names unless
    /// the serializer applies a naming policy.
    /// </summary>
    public class GlobalData
    {
        public int LogLevel { get; set; }
        public bool TicketPrintingAvailable { get; set; }
        public string MaintenanceTimeStart { get; set; }
        public string MaintenanceTimeStop { get; set; }
        public string VerifoneClientPath { get; set; }
        public string VerifoneTraceFilePath { get; set; }
        public int VerifoneTraceFileMaxSize { get; set; }
        public bool VerifoneAllowTestCards { get; set; }
        public int VerifoneWaitCardTimeoutSec { get; set; }

        /// <summary>
        /// The Ms suffix below and the Sec suffix above mark different units, so do not mix them
        /// when converting.
        /// </summary>
        public int AutorisationTimeoutMs { get; set; }
        public int NoReceiptTimeoutMs { get; set; }
        public int CardInsertionTimeoutMs { get; set; }
        public int RecordTimeoutMs { get; set; }
        public int ResetTimeoutMs { get; set; }
        public int PaymentMediaAllowed { get; set; }
    }

    public class MerchantParamsData
    {
        /// <summary>
        /// Required only rejects null. On the int fields below it passes for any value, including
        /// 0, because a value type always holds a value.
        /// </summary>
        [Required]
        [Display(Name = "Ilot")]
        public string NumIlot { get; set; }
        [Required]
        [Display(Name = "Id station")]
        public int IdStation { get; set; }
        [Required]
        [Display(Name = "Primary IP address")]
        public string ServerIpAddressPrimary { get; set; }
        [Required]
        [Display(Name = "Primary port")]
        public int ServerPortPrimary { get; set; }
        [Required]
        [Display(Name = "Secondary IP address")]
        public string ServerIpAddressSecondary { get; set; }
        [Required]
        [Display(Name = "Secondary port")]
        public int ServerPortSecondary { get; set; }
        [Required]
        [Display(Name = "Installation date")]
        public string InstallationDate { get; set; }
        [Required]
        [Display(Name = "Signature")]
        public string Signature { get; set; }
        [Required]
        [Display(Name = "Maximum amount")]
        public int MaxAmount { get; set; }
        [Required]
        [Display(Name = "Minimum amount")]
        public int MinAmount { get; set; }
        /// <summary>
        /// The refund limits and message texts have no Required attribute, so validation accepts
        /// them when they are empty or null.
        /// </summary>
        public int MaxRefund { get; set; }
        public int MinRefund { get; set; }
        public string WelcomeMsg { get; set; }
        public string NoReceiptMsg { get; set; }
        public string WaitMsg { get; set; }
        public string WaitTicketMsg { get; set; }
    }
}
