using System.Text.Json.Serialization;

namespace draveza.model.Payment
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum EPaymentStatus
    {
        /// <summary>
        /// None is 0, so an unset EPaymentStatus reads as None.
        /// </summary>
        None,
        Initialized,
        Opened,
        Closed,
        Suspended,
        Error,
        /// <summary>
        /// The payment service cannot be reached, or says it is unavailable.
        /// </summary>
        Unavailable
    }
}
