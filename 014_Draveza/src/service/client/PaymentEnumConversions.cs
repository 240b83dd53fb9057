using System;
using Draveza.Services;
using draveza.model.Payment;

namespace draveza.service.client
{
    /// <summary>
    /// Maps the model's payment enums to the payment contract's and back, by name: the two enums
    /// are numbered differently, and the model's CreditCard is the contract's Card.
    /// </summary>
    public static class PaymentEnumConversions
    {
        public static ProtoEPaymentType ToProto(this EPaymentType type)
            => type == EPaymentType.CreditCard ? ProtoEPaymentType.Card : Enum.Parse<ProtoEPaymentType>(type.ToString());

        public static EPaymentType ToModel(this ProtoEPaymentType type)
            => type == ProtoEPaymentType.Card ? EPaymentType.CreditCard : Enum.Parse<EPaymentType>(type.ToString());

        public static EPaymentStatus ToModel(this ProtoEPaymentStatus status)
            => Enum.Parse<EPaymentStatus>(status.ToString());
    }
}
