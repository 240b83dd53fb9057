using System;
using System.IO;
using System.Threading.Tasks;
using draveza.model;
using draveza.toolkit;
using draveza.toolkit.configuration;
using Xunit;

namespace draveza.tests
{
    public class ToolkitTests
    {
        /// <summary>
        /// Replace fills {0}. string.Format would fail here on the JSON braces.
        /// </summary>
        private const string Programs = @"{ ""Version"": ""1"", ""Machines"": [
            { ""Id"": ""W1"", ""Model"": ""WM8"", ""Type"": ""Washer"", ""Programs"": [ { ""Id"": ""P40"", ""Temperature"": ""40"", ""Price"": {0} } ] },
            { ""Id"": ""D1"", ""Model"": ""DM10"", ""Type"": ""Dryer"", ""Programs"": [ { ""Id"": ""HOT"", ""Temperature"": ""High"", ""Price"": 2.5 } ] } ] }";

        /// <summary>
        /// Day("") gives { "PeakHours": [ ] }, a day without any peak range.
        /// </summary>
        private static string Day(string ranges) => $@"{{ ""PeakHours"": [ {ranges} ] }}";

        private static ProjectInformations Root(string peakRanges)
        {
            var root = TestRoot.New();
            var day = Day(peakRanges);
            TestRoot.Write(root, "configuration/peak-hours.json",
                $@"{{ ""Monday"": {day}, ""Tuesday"": {day}, ""Wednesday"": {day}, ""Thursday"": {day}, ""Friday"": {day}, ""Saturday"": {day}, ""Sunday"": {day} }}");
            TestRoot.Write(root, "configuration/programs-peak.json", Programs.Replace("{0}", "6.5"));
            TestRoot.Write(root, "configuration/programs-offpeak.json", Programs.Replace("{0}", "4.5"));
            return new ProjectInformations(new PathProvider(root));
        }

        [Fact]
        public async Task PeakHoursChooseThePeakProgramsFile()
        {
            var info = Root(@"{ ""Start"": ""0:00"", ""End"": ""23:59"" }");
            var peakHours = new PeakHours(info);
            var access = new ProgramsAccess(peakHours, info);

            Assert.Equal(PeakHour.Peak, peakHours.CheckPeakHourNow());
            Assert.Equal(access.GetPeakHourFile(), access.GetCurrentProgramsFile());
            // 6.5 comes only from the peak file; the off-peak file has 4.5.
            Assert.Equal(6.5m, (await access.GetProgramAsync("P40", MachineType.Washer)).Price);
        }

        [Fact]
        public async Task NoPeakRangeTodayChoosesTheOffPeakFile()
        {
            var info = Root("");
            var access = new ProgramsAccess(new PeakHours(info), info);

            Assert.Equal(access.GetOffPeakHourFile(), access.GetCurrentProgramsFile());
            var programs = await access.GetProgramsAsync();
            Assert.Equal(2, programs.Machines.Count);
            Assert.Equal(4.5m, (await access.GetProgramAsync("P40", MachineType.Washer, "WM8")).Price);
            // P40 exists only for a washer. A model other than WM8 also finds nothing.
            Assert.Null(await access.GetProgramAsync("P40", MachineType.Dryer));
            Assert.Null(await access.GetProgramAsync("P40", MachineType.Washer, "OTHER"));
        }

        [Fact]
        public void PeakHoursNeedTheirFile()
        {
            var info = new ProjectInformations(new PathProvider(TestRoot.New()));
            // The file is read in the constructor, so a missing file fails at construction.
            Assert.Throws<FileNotFoundException>(() => new PeakHours(info));
        }

        [Fact]
        public void StaticConfigurationOverridesTheDefault()
        {
            var root = TestRoot.New();
            var info = new ProjectInformations(new PathProvider(root));
            Assert.Equal(Path.Combine(root, "configuration", "global.json"), info.GetConfigurationFile("global.json"));
            var overridden = TestRoot.Write(root, "static/configuration/global.json", "{}");
            // The same instance returns the override once the file exists, so the choice is made
            // on each call.
            Assert.Equal(overridden, info.GetConfigurationFile("global.json"));
        }

        [Fact]
        public void PaymentConfigurationReadsTheAcceptedMoney()
        {
            // PaymentConfiguration takes no root and reads from the shared test root.
            TestRoot.Write(TestRoot.Shared, "configuration/services/payment/configurationMoney.json",
                @"{ ""ListCoin"": [0.5, 1, 2], ""ListBill"": [5, 10], ""Token"": { ""Enabled"": true, ""Value"": 2.5 } }");

            var money = new PaymentConfiguration().GetMoneyConfiguration();

            // JSON numbers are read as decimal.
            Assert.Equal(new[] { 0.5m, 1m, 2m }, money.ListCoin);
            Assert.Equal(new[] { 5m, 10m }, money.ListBill);
            Assert.True(money.Token.Enabled);
            Assert.Equal(2.5m, money.Token.Value);
        }
    }
}
