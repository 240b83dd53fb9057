using OpenQA.Selenium.Chrome;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Implementation of IDisposable design pattern to ensure that
    /// (by using xUnit's collection fixture) all tests in the UI test suite share
    /// one instance of browser.
    /// </summary>
    public class UITestsFixture : IDisposable
    {
        public ChromeDriver Driver { get; }

        /// <summary>
        /// Both paths resolve against the working directory and assume the tests run from their own
        /// bin/&lt;config&gt;/&lt;framework&gt; folder.
        /// </summary>
        private static string pathSource => Path.Combine(Directory.GetCurrentDirectory(), "../../../Simulators/");
        private static string pathDestination => Path.Combine(Directory.GetCurrentDirectory(), "../../../../ServiceUI/bin/Debug/net5.0/");

        public UITestsFixture()
        {
            string chromeDriverLocation = "chromedriver";

            string fullPath = Path.Combine(Directory.GetCurrentDirectory(), chromeDriverLocation);

            // "chromedriver" is tried first, then "chromedriver.exe", so the same lookup works
            // with or without the Windows extension.
            if (!File.Exists(fullPath))
            {
                chromeDriverLocation += ".exe";
                fullPath = Path.Combine(Directory.GetCurrentDirectory(), chromeDriverLocation);

                if (!File.Exists(fullPath))
                {
                    throw new Exception("No chromedriver found in current directory !");
                }
            }

            var options = new ChromeOptions();
            Environment.SetEnvironmentVariable("webdriver.chrome.driver", fullPath);
            options.AddArgument("no-sandbox");
            options.AddArgument("disable-extensions");
            options.AddArgument("disable-gpu");
            options.AddArgument("disable-dev-shm-usage");
            options.AddArgument("remote-debugging-port=9222");
            var service = ChromeDriverService.CreateDefaultService();
            service.HideCommandPromptWindow = true;
            Driver = new ChromeDriver(service, options, TimeSpan.FromSeconds(10));
            // Every FindElement in the tests polls for up to 5 seconds before throwing.
            Driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(5);
            Driver.Manage().Timeouts().PageLoad.Add(TimeSpan.FromSeconds(30));

            // This restores an original that was left aside by an earlier run.
            OverloadOldSimulator();
        }

        /// <summary>
        /// The current Simulator.json is moved to SimulatorOld.json, overwriting it, and the named
        /// file is copied in. Two calls without a restore in between would lose the original.
        /// </summary>
        public static void OverloadSimulator(string simulator)
        {
            File.Move(pathDestination + "Simulator.json", pathDestination + "SimulatorOld.json", true);
            File.Copy(pathSource + simulator + ".json", pathDestination + "Simulator.json", true);
        }

        /// <summary>
        /// Does nothing when no saved original exists.
        /// </summary>
        public static void OverloadOldSimulator()
        {
            var exists = File.Exists(pathDestination + "SimulatorOld.json");
            if (exists)
            {
                File.Move(pathDestination + "SimulatorOld.json", pathDestination + "Simulator.json", true);
            }
        }

        /// <summary>
        /// The saved simulator file is restored once the browser is closed. Failures are logged and
        /// rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Driver?.Dispose();

                OverloadOldSimulator();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        public static void DeleteFile(string file)
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public static List<string> ReadFile(string file)
        {
            if (File.Exists(file))
            {
                return File.ReadAllLines(file).ToList();
            }

            // A missing file gives null, not an empty list.
            return null;
        }

        /// <summary>
        /// This reads a fixed absolute path and returns null when the file is absent. Callers then
        /// fail on MoneyDetails.
        /// </summary>
        public static draveza.model.StatisticsTransaction GetSimulatorStats()
        {
            draveza.model.StatisticsTransaction simulatorStats = null;
            string filepath = "/draveza/simulator/statistics/stats.json";

            if (File.Exists(filepath))
            {
                string jsonString = File.ReadAllText(filepath);
                simulatorStats = System.Text.Json.JsonSerializer.Deserialize<draveza.model.StatisticsTransaction>(jsonString);
            }

            return simulatorStats;
        }
    }

    /// <summary>
    /// Defining Collection makes xUnit aware that it should not run these test CASES
    /// in parallel (all at once), but rather wait for one to finish and then move on 
    /// to test another test CASE (FACT).
    /// </summary>
    [CollectionDefinition("UI Tests")]
    public class UICollection : ICollectionFixture<UITestsFixture>
    {
    }
}
