using System.Text.Json.Serialization;

namespace draveza.model.Payment
{
    /// <summary>
    /// JSON carries the names, so reordering is harmless there but renaming is not.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum EPaymentType
    {
        Free,
        Coin,
        Bill,
        CreditCard,
        QrCode,
        Online,
        Token,
        Test
    }
}
