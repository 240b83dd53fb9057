using draveza.model;
using System.Collections.Generic;
using System.Linq;

namespace ServiceUI.Models.Configuration
{
    public class ProgramUI : draveza.model.configuration.Machines.Program
    {
        /// <summary>
        /// Flattens each key/value entry of the base add-ons into an AddOn named by its key. This
        /// is null when the base is null, and new objects are built on every read.
        /// </summary>
        public new IEnumerable<AddOn> AddOns => base.AddOns?.SelectMany(d => d.Select(a => new AddOn { Name = a.Key, Price = a.Value }));

        /// <summary>
        /// A washer adds all add-ons; for example 4.00 plus 1.00 and 0.50 gives 5.50. Other types
        /// add only the first add-on, or nothing.
        /// </summary>
        public decimal GetFullPrice(MachineType type)
        {
            if (type == MachineType.Washer)
            {
                return this.Price + (this.AddOns?.Sum(a => a.Price) ?? decimal.Zero);
            }
            return this.Price + (this.AddOns?.FirstOrDefault()?.Price ?? decimal.Zero);
        }
        public ProgramUI(draveza.model.configuration.Machines.Program prg)
        {
            Id = prg.Id;
            Temperature = prg.Temperature;
            Price = prg.Price;
            Duration = prg.Duration;
            base.AddOns = prg.AddOns;
            Disabled = prg.Disabled;
            OneClick = prg.OneClick;
        }

        /// <summary>
        /// Changes this same instance and returns it for chaining. No copy is made.
        /// </summary>
        public ProgramUI WithOneClick(bool oneClick)
        {
            base.OneClick = oneClick;
            return this;
        }
    }
}
