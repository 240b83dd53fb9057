using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System.Threading;
using Xunit;
using SeleniumExtras.WaitHelpers;
using OpenQA.Selenium.Support.UI;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Joining this collection shares the single browser and keeps these tests from running in
    /// parallel, which the shared simulator file also requires.
    /// </summary>
    [Collection("UI Tests")]
    public class ReservationTests
    {
        private ChromeDriver _driver;
        private readonly string _url = "http://localhost:8080/";

        public ReservationTests(UITestsFixture fixture)
        {
            this._driver = fixture.Driver;
        }

        [Theory]
        [InlineData(1)]
        public void TestWasherReservation(int program)
        {
            // The simulator file is swapped before the first page load. The OverloadOldSimulator
            // call at the end must follow before any other override.
            UITestsFixture.OverloadSimulator("SimulatorCoinBill");

            // 1 - TOUCH SCREEN PAGE
            _driver.Navigate().GoToUrl(_url);
            Thread.Sleep(1000);

            // 2 - CHOICE PROGRAM PAGE
            WashChoice.ChoiceProgram(program, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();

            // 3 - PAYMENT PAGE
            _driver.FindElement(By.Id("Coin")).Click();
            // Answering no to the ticket and the opt-in is what moves the flow on to the end page.
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            // 4 - END PAGE
            Thread.Sleep(1000);

            // 3bis - ATL PAGE
            string idContent = "choice_3";
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "atl");
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "wash");

            // 3bis - Accompagnement
            var elementSaladeH = Utils.WaitOnElementVisible(_driver, ElementType.Id, idContent);
            // Choice 3 must be shown and also carry the unavailable overlay.
            Assert.NotNull(elementSaladeH);

            var overlayElementH = Utils.WaitOnElementVisible(_driver, ElementType.Class, "unavailable-btn-overlay");
            Assert.NotNull(overlayElementH);

            // Clicking the overlaid choice must leave it visible, so the page does not change.
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, idContent);
            Thread.Sleep(1000);

            elementSaladeH = Utils.WaitOnElementVisible(_driver, ElementType.Id, idContent);
            Assert.NotNull(elementSaladeH);

            UITestsFixture.OverloadOldSimulator();
        }

        [Theory]
        [InlineData(1)]
        public void TestEndDoorOpenReservation(int program)
        {
            /* First Scenario : N0 SMS Payment and No promo code, but a door open */

            UITestsFixture.OverloadSimulator("SimulatorDoorOpened");

            // 1 - TOUCH SCREEN PAGE
            _driver.Navigate().GoToUrl(_url);
            Thread.Sleep(1000);

            // 2 - CHOICE PROGRAM PAGE
            WashChoice.ChoiceProgram(program, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();

            // 3 - PAYMENT PAGE
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            // 4 - END PAGE
            Thread.Sleep(1000);
            // With the fixture's 5-second implicit wait, FindElement throws if no still-open
            // element appears. This line is the door-open check.
            _driver.FindElement(By.ClassName("still-open"));
            // A fixed 80-second wait runs before the atl page is expected, so this test always
            // takes at least that long.
            Thread.Sleep(80000);

            // 3bis - ATL PAGE
            var elementSalade1 = Utils.WaitOnElementVisible(_driver, ElementType.Id, "atl");
            Assert.NotNull(elementSalade1);
            UITestsFixture.OverloadOldSimulator();
        }


    }


}
