using Draveza.Services;
using Google.Protobuf.WellKnownTypes;
using Grpc.Net.Client;
using NLog;

namespace draveza.service.client.superIo
{
    /// <summary>
    /// Records compare by value, so two events with the same device and amount are equal.
    /// </summary>
    public record MoneyInsertedEvent(string DeviceId, decimal Amount);
    public record PaymentRefusedEvent(string DeviceId, int status);
    public record MinMaxResult (decimal Min, decimal Max);
}
