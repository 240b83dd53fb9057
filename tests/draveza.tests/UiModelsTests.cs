using System.Collections.Generic;
using System.IO;
using draveza.model;
using draveza.model.configuration.Machines;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Models.Order;
using Xunit;

namespace draveza.tests
{
    public class UiModelsTests
    {
        [Fact]
        public void TechCleaningCycleFileIsCreatedThenReopened()
        {
            var path = Path.Combine(TestRoot.New(), "cycles", "tech.json");
            var parser = new TechCleaningCycleParser();

            // Open on a file that does not exist yet returns false and leaves Data null. Save then
            // writes to that same path, which a second parser reopens.
            Assert.False(parser.Open(path));
            Assert.Null(parser.Data);
            parser.Data = new TechCleaningCycleData();
            parser.Data.TechCleaningCycles.Add(new TechCleaningCycleModel { Date = "2026-12-14", CleanCycleCounter = 2 });
            Assert.True(parser.Save());

            var reopened = new TechCleaningCycleParser();
            Assert.True(reopened.Open(path));
            Assert.Equal(2, reopened.Data.TechCleaningCycles[0].CleanCycleCounter);
        }

        [Fact]
        public void MalformedOrUnsetCycleFilesReportFailure()
        {
            var root = TestRoot.New();
            var parser = new CurrentTechCleaningCycleParser();
            Assert.False(parser.Open(TestRoot.Write(root, "current.json", "{ not json")));
            // Save on a parser that was never opened returns false rather than throwing.
            Assert.False(new TechCleaningCycleDetailParser().Save());
        }

        private static MachineUI Machine(MachineType type) => new(new Machine
        {
            Id = "M1",
            Type = type,
            Programs = new List<Program>
            {
                new() { Id = "P", Price = 4m, AddOns = new List<Dictionary<string, decimal>> { new() { ["Prewash"] = 1m }, new() { ["Softener"] = 0.5m } } }
            }
        });

        [Fact]
        public void BasketTotalsProgramAndAddOns()
        {
            var washer = Machine(MachineType.Washer);
            var dryer = Machine(MachineType.Dryer);
            // The same choices cost 4 + 0.5 = 4.50 on the dryer and 4 + 0.5 + 1 = 5.50 on the
            // washer. The unchecked Prewash adds its 1.00 only when the machine is a washer.
            var basket = new Basket { Machine = dryer, Program = dryer.Programs[0] };
            basket.Addons.Add(new AddonChoice("Softener", true, 0.5m));
            basket.Addons.Add(new AddonChoice("Prewash", false, 1m));

            Assert.Equal(4.5m, basket.Amount);
            basket.Machine = washer;
            basket.Program = washer.Programs[0];
            Assert.Equal(5.5m, basket.Amount);

            // Reset empties the add-ons as well, so the amount falls to 0.
            basket.Reset();
            Assert.Equal(0m, basket.Amount);
            Assert.Empty(basket.Addons);
        }
    }
}
