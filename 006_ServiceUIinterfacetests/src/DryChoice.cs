using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System.Threading;

namespace ServiceUI_interface_tests
{
    public class DryChoice
    {
        /// <summary>
        /// Taps through the screens in order: wake the touch screen, pick the dry service,
        /// optionally a dryer, then temperature and duration by element id.
        /// </summary>
        public static void ChoiceDryer(ChromeDriver driver, string dryerNumber, string machineTemperature, string dryDuration)
        {
            Thread.Sleep(100);
            Utils.WaitAndClickOnElement(driver, ElementType.Class, "touch-screen");

            Utils.WaitAndClickOnElement(driver, ElementType.Id, "dry");

            // A null or empty dryer number skips the dryer click, so callers can pass "" to go
            // straight to temperature.
            if (!string.IsNullOrEmpty(dryerNumber))
            {
                Utils.WaitAndClickOnElement(driver, ElementType.Id, dryerNumber);
            }

            Utils.WaitAndClickOnElement(driver, ElementType.Id, machineTemperature);
            Utils.WaitAndClickOnElement(driver, ElementType.Id, dryDuration);
        }
    }
}
