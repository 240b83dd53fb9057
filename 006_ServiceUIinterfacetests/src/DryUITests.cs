using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using SeleniumExtras.WaitHelpers;
using System;
using System.Threading;
using Xunit;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Shares the collection, and so the single fixture driver, with the other UI test classes.
    /// </summary>
    [CollectionAttribute("UI Tests")]
    public class DryUITests
    {
        private ChromeDriver _driver;
        private readonly string _url = "http://localhost:8080/";

        public DryUITests(UITestsFixture fixture)
        {
            this._driver = fixture.Driver;
        }

        [Fact]
        public void IsAvalableService()
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            // ElementExists only checks DOM presence, not visibility. The extra 100 ms pause gives
            // the element time to render before it is checked or clicked.
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed, "Service not found");

            UITestsFixture.OverloadOldSimulator();
        }

        [Fact]
        public void GoToChooseMainService()
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();

            // Absolute XPath: any added or removed wrapper div on the page moves this path and
            // breaks the locator.
            Assert.True(_driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[2]")).Displayed, "Service not found");

            UITestsFixture.OverloadOldSimulator();
        }

        [Fact]
        public void ReturnBackFromChooseMainService()
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();

            // Absolute XPath to the back control on the service choice screen. Clicking it must
            // return to the touch-screen home.
            _driver.FindElement(By.XPath("/html/body/div/div/div[3]/div[2]")).Click();

            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed, "Service not found");

            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Low prices rise by 0.50€ per duration step: 10 → 0.50€, 20 → 1.00€, 45 → 1.50€, 60 →
        /// 2.00€, 90 → 2.50€.
        /// </summary>
        [Theory]
        [InlineData("10", "MONTANT TOTAL 0.50€")]
        [InlineData("20", "MONTANT TOTAL 1.00€")]
        [InlineData("45", "MONTANT TOTAL 1.50€")]
        [InlineData("60", "MONTANT TOTAL 2.00€")]
        [InlineData("90", "MONTANT TOTAL 2.50€")]
        public void DryCheckTotalAmountLow(string elementId, string montant)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("dry")).Click();

            // The dryer is fixed to dry_1 here. DryChoice instead allows skipping the dryer
            // choice.
            _driver.FindElement(By.Id("dry_1")).Click();

            _driver.FindElement(By.Id("low")).Click();

            _driver.FindElement(By.Id(elementId)).Click();

            _driver.FindElement(By.ClassName("promo-btn")).Click();

            //check amount
            string displayedAmount = _driver.FindElement(By.ClassName("total_amount")).Text;
            // Exact string match: label, dot separator and euro sign must all equal the displayed
            // text.
            Assert.True(displayedAmount.Equals(montant), "Choose amount different to displayed amount");

            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Each medium price is the low price for the same duration plus 0.50€, e.g. 45 minutes:
        /// 1.50€ → 2.00€.
        /// </summary>
        [Theory]
        [InlineData("10", "MONTANT TOTAL 1.00€")]
        [InlineData("20", "MONTANT TOTAL 1.50€")]
        [InlineData("45", "MONTANT TOTAL 2.00€")]
        [InlineData("60", "MONTANT TOTAL 2.50€")]
        [InlineData("90", "MONTANT TOTAL 3.00€")]
        public void DryCheckTotalAmountMedium(string elementId, string montant)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("dry")).Click();

            _driver.FindElement(By.Id("dry_1")).Click();

            _driver.FindElement(By.Id("medium")).Click();

            _driver.FindElement(By.Id(elementId)).Click();

            _driver.FindElement(By.ClassName("promo-btn")).Click();

            //check amount
            string displayedAmount = _driver.FindElement(By.ClassName("total_amount")).Text;
            Assert.True(displayedAmount.Equals(montant), "Choose amount different to displayed amount");

            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Each high price is the low price plus 1.00€, e.g. 45 minutes: 1.50€ → 2.50€.
        /// </summary>
        [Theory]
        [InlineData("10", "MONTANT TOTAL 1.50€")]
        [InlineData("20", "MONTANT TOTAL 2.00€")]
        [InlineData("45", "MONTANT TOTAL 2.50€")]
        [InlineData("60", "MONTANT TOTAL 3.00€")]
        [InlineData("90", "MONTANT TOTAL 3.50€")]
        public void DryCheckTotalAmountHigh(string elementId, string montant)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait2 = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait2.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);


            // touch-screen already exists after the wait at 263, so this wait returns at once and
            // serves only to hand back the element to click.
            IWebElement firstResult = wait.Until(ExpectedConditions.ElementExists(By.ClassName("touch-screen")));
            firstResult.Click();


            _driver.FindElement(By.Id("dry")).Click();

            _driver.FindElement(By.Id("dry_1")).Click();

            _driver.FindElement(By.Id("high")).Click();

            _driver.FindElement(By.Id(elementId)).Click();

            _driver.FindElement(By.ClassName("promo-btn")).Click();

            //check amount
            string displayedAmount = _driver.FindElement(By.ClassName("total_amount")).Text;
            Assert.True(displayedAmount.Equals(montant), "Choose amount different to displayed amount");

            UITestsFixture.OverloadOldSimulator();
        }
        /// <summary>
        /// Runs the full high-temperature flow for every duration, then checks the farewell text
        /// and the return to the home screen.
        /// </summary>
        [Theory]
        [InlineData("10")]
        [InlineData("20")]
        [InlineData("45")]
        [InlineData("60")]
        [InlineData("90")]
        public void DryCheckCompleteCycle(string elementId)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(this._url);

            //DisplayChooseModeAndPayPage
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("dry")).Click();

            _driver.FindElement(By.Id("dry_1")).Click();

            _driver.FindElement(By.Id("high")).Click();

            _driver.FindElement(By.Id(elementId)).Click();

            _driver.FindElement(By.ClassName("promo-btn")).Click();

            //Choose payment mode
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            string responseText = _driver.FindElement(By.ClassName("end-content")).Text;
            // Exact match, including the accented letters in the farewell text.
            Xunit.Assert.True(responseText.Equals("MERCI DE VOTRE CONFIANCE ET À BIENTÔT"), "End of cycle message is not correct");
            // Reuses the 10-second wait: after the farewell screen, the kiosk must come back to
            // the touch-screen home page.
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed, "No home page displayed");

            UITestsFixture.OverloadOldSimulator();
        }
    }
}
