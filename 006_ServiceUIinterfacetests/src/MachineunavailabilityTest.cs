using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using SeleniumExtras.WaitHelpers;
using System;
using System.Threading;
using Xunit;

namespace ServiceUI_interface_tests
{
    [CollectionAttribute("UI Tests")]
    public class MachineunavailabilityTest
    {
        private ChromeDriver _driver;
        /// <summary>
        /// Uses port 5000, while the dry test classes use 8080. Both must be served for the whole
        /// collection to pass.
        /// </summary>
        private readonly string _url = "http://localhost:5000/";

        public MachineunavailabilityTest(UITestsFixture fixture)
        {
            this._driver = fixture.Driver;
        }

        [Fact]
        public void CounterIsNotDetected()
        {
            // Simulator3 and Simulator2 both expect the same unavailability text after the first
            // tap, read from an absolute XPath.
            UITestsFixture.OverloadSimulator("Simulator3");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();

            //Check message
            string responseText = _driver.FindElement(By.XPath("/html/body/div/div/div[2]")).Text;
            Xunit.Assert.True(responseText.Equals("CETTE REVOLUTION EST INDISPONIBLE, VEUILLEZ NOUS EXCUSER POUR LE DÉRANGEMENT"), "Service still available");

            UITestsFixture.OverloadOldSimulator();
        }

        [Fact]
        public void IsNotAvailableHardware()
        {
            UITestsFixture.OverloadSimulator("Simulator2");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();

            //Check welcome page
            Assert.True(_driver.FindElement(By.Id("screen")).Displayed, "Service not found");

            //Check message
            string responseText = _driver.FindElement(By.XPath("/html/body/div/div/div[2]")).Text;
            Xunit.Assert.True(responseText.Equals("CETTE REVOLUTION EST INDISPONIBLE, VEUILLEZ NOUS EXCUSER POUR LE DÉRANGEMENT"), "Service still available");

            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Each value from 1 to 15 is passed to WashChoice.ChoiceProgram, and the full
        /// pay-and-launch flow runs once per value.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        [InlineData(7)]
        [InlineData(8)]
        [InlineData(9)]
        [InlineData(10)]
        [InlineData(11)]
        [InlineData(12)]
        [InlineData(13)]
        [InlineData(14)]
        [InlineData(15)]
        public void WashCheckDoorOpened(int j)
        {
            // Every case in this test runs with the door-opened simulator and restores the
            // previous one at the end.
            UITestsFixture.OverloadSimulator("SimulatorDoorOpened");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            //WashChoice                   
            WashChoice.ChoiceProgram(j, _driver);

            //PromoCode
            _driver.FindElement(By.Id("ignore_notification")).Click();
            // ignore_notification has to be dismissed first, before promo-btn can be reached.
            _driver.FindElement(By.ClassName("promo-btn")).Click();

            //pay
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            // Explicit wait because the ticket screen appears only after the card confirmation,
            // not on the same click.
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector("#ticket_no")));
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            //Launch cycle With Door Opened 
            _driver.FindElement(By.Id("launch_cycle")).Click();
            // With SimulatorDoorOpened, launching the cycle must show the still-open message
            // instead of starting, and the text must match exactly.
            string responseText = _driver.FindElement(By.ClassName("still-open")).Text;
            Xunit.Assert.True(responseText.Equals("LA PORTE EST TOUJOURS OUVERTE"), "End of cycle message is not correct");

            UITestsFixture.OverloadOldSimulator();
        }
    }
}
