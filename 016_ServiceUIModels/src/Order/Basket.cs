using draveza.model;
using draveza.model.Payment;
using ServiceUI.Models.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace ServiceUI.Models.Order
{
    /// <summary>
    /// Holds the customer's current order until Reset is called.
    /// </summary>
    public class Basket
    {
        public MachineUI Machine { get; set; }
        public bool SMSAlert { get; set; }
        public string PhoneNumber { get; set; }
        public CountryModel SelectedCountry { get; set; }
        public ProgramUI Program { get; set; }
        public string PromoCode { get; set; }
        public string Temperature { get; set; }

        /// <summary>
        /// Pricing depends on the machine type. A washer adds every program add-on, chosen or not;
        /// for example 4.00 plus 1.00 and 0.50 gives 5.50. Other types add only the chosen add-ons.
        /// </summary>
        public decimal Amount
        {
            get
            {
                decimal amount = default;
                var programPrice = Program?.Price ?? decimal.Zero;
                // With no machine or machine type, the amount is zero.
                if (Machine?.Type != null)
                {
                    if (Machine.Type == MachineType.Washer)
                    {
                        amount = programPrice + Program.AddOns.Sum(a => a.Price);
                    }
                    else
                    {
                        amount = programPrice;
                        foreach (var addon in Addons.Where(a => a.Choice))
                        {
                            // The price comes from the program, not from AddonChoice.Price. First
                            // throws when a chosen name is missing from the program's add-ons.
                            var addonPrice = Program?.AddOns != null
                                           ? Program.AddOns.First(a => a.Name == addon.Name).Price
                                           : decimal.Zero;

                            amount += addonPrice;
                        }
                    }
                }

                return amount;
            }
        }
        public string ReceiptEmail { get; set; }
        public List<AddonChoice> Addons { get; set; } = new List<AddonChoice>();
        public List<EPaymentType> PaymentTypes { get; set; } = new List<EPaymentType>();

        public bool? EndCycleNotif { get; set; }
        public decimal? PromotionValue { get; set; }


        /// <summary>
        /// Lists are cleared in place, so code holding a reference to them sees them empty.
        /// </summary>
        public void Reset()
        {
            Temperature = null;
            Machine = null;
            PaymentTypes.Clear();
            Program = null;
            PromoCode = null;
            PromotionValue = null;
            PhoneNumber = null;
            SMSAlert = false;
            Addons.Clear();
            EndCycleNotif = null;
            PromotionValue = null;
            ReceiptEmail = null;
            SelectedCountry = null;
        }
    }
}
