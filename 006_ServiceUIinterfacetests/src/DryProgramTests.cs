using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System;
using System.Threading;
using Xunit;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, which the shared driver and the global
    /// simulator switch rely on.
    /// </summary>
    [CollectionAttribute("UI Tests")]
    public class DryProgramTests
    {
        private ChromeDriver _driver;
        private readonly string _url = "http://localhost:8080/";

        public DryProgramTests(UITestsFixture fixture)
        {
            this._driver = fixture.Driver;
        }

        [Theory]
        [InlineData("", "low", "20", "MONTANT TOTAL 1,00€")]
        public void CheckDryCycleAmount(string DryerNumber, string machineTemperature, string DryDuration, string totalAmount)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(this._url);

            DryChoice.ChoiceDryer(this._driver, DryerNumber, machineTemperature, DryDuration);

            // The total is read only after the promo-btn click, as in the other amount checks.
            _driver.FindElement(By.ClassName("promo-btn")).Click();

            //check amount
            string displayedAmount = _driver.FindElement(By.ClassName("total_amount")).Text;
            // The comparison is exact, so the comma decimal separator and euro sign must match the
            // page text.
            Xunit.Assert.Equal(displayedAmount, totalAmount);

            UITestsFixture.OverloadOldSimulator();
        }

        [Theory]
        [InlineData("", "low", "10", "MONTANT TOTAL 0,20€")]
        public void DryCompleteCycleWithCodePromo(string DryerNumber, string machineTemperature, string DryDuration, string totalAmount)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            Thread.Sleep(100);
            _driver.Navigate().GoToUrl(this._url);

            DryChoice.ChoiceDryer(this._driver, DryerNumber, machineTemperature, DryDuration);

            //Write and validate code promo
            _driver.FindElement(By.Id("promo-code-answer-yes")).Click();
            // Types the code A, B, C key by key before validating. With it, the expected total for
            // a low, 10-minute dry is 0,20€, against 0.50€ in DryCheckTotalAmountLow.
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.ClassName("valid-promo-btn")).Click();
            // Short pause so the promo is applied before total_amount is read.
            Thread.Sleep(100);

            //check amount
            string displayedAmount = _driver.FindElement(By.ClassName("total_amount")).Text;
            Assert.True(displayedAmount.Equals(totalAmount), "Choose amount different to displayed amount");

            Thread.Sleep(100);
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            Thread.Sleep(100);
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            // No final message is asserted. FindElement throws when an element is absent, so each
            // payment step still fails the test if its screen never appears.
            UITestsFixture.OverloadOldSimulator();
        }
    }
}
