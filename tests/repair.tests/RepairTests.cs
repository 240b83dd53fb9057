using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Repair;
using Xunit;
using ProgramsConfiguration = draveza.model.configuration.ProgramsConfiguration;

namespace repair.tests
{
    /// <summary>
    /// Runs ConsoleService on a temporary root. The service reports through Environment.ExitCode,
    /// which is reset after each test so the test host does not exit with it.
    /// </summary>
    public class RepairTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own root and no files
        /// are shared.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "repair-tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The bottle blower comes first and has no AddOns. After repair it is listed last with an
        /// empty AddOns list, and the washer keeps its Softener add-on.
        /// </summary>
        private const string ToRepair = @"{ ""FileVersion"": ""1.0"", ""Version"": ""1"", ""Machines"": [
            { ""Id"": ""0"", ""Model"": ""BB1"", ""Type"": ""BottleBlower"", ""Programs"": [ { ""Id"": ""1"", ""Price"": 1.0 } ] },
            { ""Id"": ""1"", ""Model"": ""8 KG"", ""Type"": ""Washer"",
              ""Programs"": [ { ""Id"": ""1"", ""Temperature"": ""40"", ""Price"": 4.0, ""Duration"": 45, ""AddOns"": [ { ""Softener"": 0.5 } ], ""OneClick"": true } ] } ] }";

        private string File(string name) => Path.Combine(_root, "static", "configuration", name);

        private string Write(string name, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File(name)));
            System.IO.File.WriteAllText(File(name), content);
            return File(name);
        }

        private int Run()
        {
            // Blocks until the service has run. Its result is read back from Environment.ExitCode.
            new ConsoleService(new ConfigurationBuilder().Build(), NullLogger<ConsoleService>.Instance, new FilesPath(_root))
                .StartAsync().Wait();
            return Environment.ExitCode;
        }

        public void Dispose()
        {
            Environment.ExitCode = 0;
            if (Directory.Exists(_root)) Directory.Delete(_root, true);
        }

        [Fact]
        public void FilesEndingWithTheBottleBlowerAreRepairedThenLeftAlone()
        {
            var peak = Write("programs-peak.json", ToRepair);
            Write("programs-offpeak.json", ToRepair);

            Assert.Equal(0, Run());
            var text = System.IO.File.ReadAllText(peak);
            var repaired = JsonConvert.DeserializeObject<ProgramsConfiguration>(text);
            Assert.Equal(new[] { "1", "0" }, repaired.Machines.Select(m => m.Id));
            Assert.Empty(repaired.Machines[1].Programs[0].AddOns);
            Assert.Equal(0.5m, repaired.Machines[0].Programs[0].AddOns[0]["Softener"]);
            Assert.Contains(@"""Type"": ""BottleBlower""", text);

            // A second run on the repaired file returns 0 and leaves every byte as it was.
            Assert.Equal(0, Run());
            Assert.Equal(text, System.IO.File.ReadAllText(peak));
        }

        [Fact]
        public void APeakFileLeftAloneKeepsTheFailureCodeWhenTheOffPeakFileIsSaved()
        {
            // Only the off-peak file has a bottle blower. It is still rewritten, and saving it
            // does not replace the code from the peak file.
            var peak = Write("programs-peak.json", ToRepair.Replace("BottleBlower", "Dryer"));
            var offPeak = Write("programs-offpeak.json", ToRepair);

            Assert.Equal(-5, Run());
            Assert.Equal(ToRepair.Replace("BottleBlower", "Dryer"), System.IO.File.ReadAllText(peak));
            Assert.NotEqual(ToRepair, System.IO.File.ReadAllText(offPeak));
        }

        [Fact]
        public void TheSampleFilesHaveNoBottleBlowerAndAreLeftAlone()
        {
            var sample = AppContext.BaseDirectory;
            while (!System.IO.File.Exists(Path.Combine(sample, "draveza.sln"))) sample = Path.GetDirectoryName(sample);
            sample = Path.Combine(sample, "draveza-root", "static", "configuration");
            var peak = Write("programs-peak.json", System.IO.File.ReadAllText(Path.Combine(sample, "programs-peak.json")));
            var offPeak = Write("programs-offpeak.json", System.IO.File.ReadAllText(Path.Combine(sample, "programs-offpeak.json")));
            var before = System.IO.File.ReadAllText(peak) + System.IO.File.ReadAllText(offPeak);

            Assert.Equal(-5, Run());
            Assert.Equal(before, System.IO.File.ReadAllText(peak) + System.IO.File.ReadAllText(offPeak));
        }

        [Fact]
        public void AnUnreadableOffPeakFileGivesTheErrorCodeAfterThePeakFileIsSaved()
        {
            var peak = Write("programs-peak.json", ToRepair);
            // Truncated JSON. The peak file is handled first, so it is already rewritten when this
            // file fails, and this file stays as written.
            var offPeak = Write("programs-offpeak.json", "{ \"Machines\": [ ");

            Assert.Equal(-6, Run());
            Assert.NotEqual(ToRepair, System.IO.File.ReadAllText(peak));
            Assert.Equal("{ \"Machines\": [ ", System.IO.File.ReadAllText(offPeak));
        }
    }
}
