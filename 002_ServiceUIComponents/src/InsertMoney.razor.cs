using draveza.model.Payment;
using System.Linq;

namespace ServiceUI.Components
{
    public class InsertMoneyBase : ServiceUIComponentBase
    {
        /// <summary>
        /// True if any basket payment type is coins or cash, even alongside card.
        /// </summary>
        protected bool IsCash
        {
            get
            {
                return Basket.PaymentTypes.Any(t => t == EPaymentType.Coin || t == EPaymentType.Bill);
            }
        }

    }
}
