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
    /// Tests for the service Return  to well test the print of the SMS.
    /// </summary>
    [Collection("UI Tests")]
    public class ReturnTestSet
    {
        /// <summary>
        /// All driver calls here go through the fixture's shared browser, so each test starts from
        /// a fresh GoToUrl.
        /// </summary>
        private ChromeDriver _driver;
        private readonly string _url = "http://localhost:8080/";
        /// <summary>
        /// Cash: the model names its means one by one, coin or bill.
        /// </summary>
        private static readonly string[] _cash = { draveza.model.Payment.EPaymentType.Coin.ToString(), draveza.model.Payment.EPaymentType.Bill.ToString() };


        public ReturnTestSet(UITestsFixture fixture)
        {
            this._driver = fixture.Driver;
        }



        [Fact]
        public void IsAvalaibleService()
        {
            // given
            _driver.Navigate().GoToUrl(_url);

            // when
            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            // ElementExists does not wait for display, so this short pause comes before the
            // Displayed check.
            Thread.Sleep(100);

            // then - this means the service is available
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed, "Service not found");
        }

        /// <summary>
        /// These XPaths are absolute and break if the page's DOM nesting changes.
        /// </summary>
        [Fact]
        public void GoAndBackMainService()
        {
            // given
            _driver.Navigate().GoToUrl(_url);

            // when
            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);
            _driver.FindElement(By.ClassName("touch-screen")).Click();


            //then
            Assert.True(_driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[2]")).Displayed, "Service not found");
            // Return to main page
            _driver.FindElement(By.XPath("/html/body/div/div/div[3]/div[2]")).Click();
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed, "Service not found");

        }



        /// <summary>
        /// Return must be at all stages of program, hence this Theory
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
        public void WashGoBackFromSMSPage(int j)
        {
            // The theory runs programs 1 to 15, and each number must be one that
            // WashChoice.ChoiceProgram can select.
            UITestsFixture.OverloadSimulator("Simulator4");

            // Wash
            // Main page
            _driver.Navigate().GoToUrl(_url);
            // Return at wash choice page
            WashChoice.ChoiceProgram(j, _driver);
            // Okay
            _driver.FindElement(By.Id("ok_notification")).Click();
            // Back to atl choice page
            _driver.FindElement(By.ClassName("back-button")).Click();

            // Return at selection page
            _driver.FindElement(By.ClassName("back-button")).Click();

            //  Go back to main page
            _driver.FindElement(By.ClassName("back-button")).Click();
            // The back-button count must match the page depth. Each click relies on the implicit
            // wait to find the button on the next page.
            _driver.FindElement(By.ClassName("back-button")).Click();
            _driver.FindElement(By.ClassName("back-button")).Click();
            _driver.FindElement(By.ClassName("back-button")).Click();
            // The main page is recognised only by the "page" class.
            Assert.True(_driver.FindElement(By.ClassName("page")).Displayed, "Main Page not found");

            UITestsFixture.OverloadOldSimulator();
        }


        [Theory]
        [InlineData(1)]
        public void WashGoBackFromCashPayementToCreditCard(int j)
        {
            UITestsFixture.OverloadSimulator("Simulator4");

            // Wash
            // Main page
            _driver.Navigate().GoToUrl(_url);

            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(1000);

            // Program page
            WashChoice.ChoiceProgram(j, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            //Payement page
            // Click on the payement method with cash

            _driver.FindElement(By.Id("Bill")).Click();

            // The cash page must be up, and the pause lets the simulator's cash get recorded. The
            // assertions below expect a cash entry of 1.
            Utils.WaitOnElementVisible(_driver, ElementType.Class, "total_amount");
            Thread.Sleep(1500);

            _driver.FindElement(By.ClassName("back-button")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            // Card payment asks for confirmation twice. The second "yes" is on the next view,
            // hence the wait.
            _driver.FindElement(By.Id("yes")).Click();

            Thread.Sleep(1000);
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "yes");

            // Go Back to the main page
            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector("#ticket_no")));
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            // This pause gives the app time to write the statistics file before it is read.
            Thread.Sleep(2000);

            var simulatorStats = UITestsFixture.GetSimulatorStats();
            var moneyDetails = simulatorStats.MoneyDetails;

            // Entry order matters: the partial cash amount of 1 comes first, then the card entry.
            Assert.Equal(2, moneyDetails.Count);
            Assert.Equal(1, moneyDetails[0].Amount);
            Assert.Contains(moneyDetails[0].MeanOfPayment, _cash);
            Assert.Equal(draveza.model.Payment.EPaymentType.CreditCard.ToString(), moneyDetails[1].MeanOfPayment);

            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Return must be at all stages of program, hence this Theory
        /// </summary>
        [Theory]
        [InlineData(1)]
        public void WashGoBackFromCashPayementToCreditCardwithError(int j)
        {
            UITestsFixture.OverloadSimulator("Simulator4");

            // Wash
            // Main page
            _driver.Navigate().GoToUrl(_url);

            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(1000);

            // Program page
            WashChoice.ChoiceProgram(j, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            //Payement page
            // Click on the payement method with cash

            _driver.FindElement(By.Id("Bill")).Click();

            Utils.WaitOnElementVisible(_driver, ElementType.Class, "total_amount");
            Thread.Sleep(1500);

            _driver.FindElement(By.ClassName("back-button")).Click();

            // The original is restored before the next override. Otherwise SimulatorOld.json would
            // be overwritten with Simulator4 and the real file lost.
            UITestsFixture.OverloadOldSimulator();
            UITestsFixture.OverloadSimulator("Simulator4-error");

            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();

            Thread.Sleep(1000);
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "yes");

            // After the card fails, "change" goes back to choosing a payment means.
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "change");

            // This is the same restore-then-override pairing that keeps the original file safe.
            UITestsFixture.OverloadOldSimulator();
            UITestsFixture.OverloadSimulator("Simulator4");

            // Cash is chosen again here.
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "Bill");
            Utils.WaitOnElementVisible(_driver, ElementType.Class, "total_amount");

            // Go Back to the main page
            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector("#ticket_no")));
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            Thread.Sleep(2000);

            var simulatorStats = UITestsFixture.GetSimulatorStats();
            var moneyDetails = simulatorStats.MoneyDetails;

            // The failed card attempt must leave no money entry, so only cash is recorded.
            Assert.Single(moneyDetails);
            Assert.Contains(moneyDetails[0].MeanOfPayment, _cash);

            UITestsFixture.OverloadOldSimulator();
        }


        [Theory]
        [InlineData(1)]
        public void WashGoBackFromCashPayementToAtlThenCashPayment(int j)
        {
            UITestsFixture.OverloadSimulator("Simulator4");

            // Wash
            // Main page
            _driver.Navigate().GoToUrl(_url);

            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(1000);

            // Program page
            WashChoice.ChoiceProgram(j, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            //Payement page
            // Click on the payement method with cash
            _driver.FindElement(By.Id("Bill")).Click();
            Utils.WaitOnElementVisible(_driver, ElementType.Class, "total_amount");
            Thread.Sleep(2000);

            // Nine back clicks leave the cash page and return all the way out after 1 has been
            // inserted. Each click waits 1 s for the next page.
            for (int i = 0; i < 9; i++)
            {
                Utils.WaitAndClickOnElement(_driver, ElementType.Class, "back-button");
                Thread.Sleep(1000);
            }

            Thread.Sleep(1000);


            var simulatorStats = UITestsFixture.GetSimulatorStats();
            var moneyDetails = simulatorStats.MoneyDetails;

            // Leaving mid-payment ends the transaction as UserCancel, with the 1 already paid kept in
            // the statistics.
            Assert.Single(moneyDetails);
            Assert.Equal(1, moneyDetails[0].Amount);
            Assert.Equal(1, simulatorStats.PayedPrice);
            Assert.Equal(draveza.model.ExitStatus.UserCancel, simulatorStats.Status);
            Assert.Contains(moneyDetails[0].MeanOfPayment, _cash);

            // The second transaction starts on the same page without a reload. The statistics file
            // is read again and must hold only this transaction's entry.
            WashChoice.ChoiceProgram(j, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("Bill")).Click();

            // Go Back to the main page
            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector("#ticket_no")));
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            Thread.Sleep(2000);

            simulatorStats = UITestsFixture.GetSimulatorStats();
            moneyDetails = simulatorStats.MoneyDetails;

            Assert.Single(moneyDetails);
            // For this second cash session the paid price must differ from the total. Compare with
            // the card case, where they must be equal.
            Assert.NotEqual(simulatorStats.TotalPrice, simulatorStats.PayedPrice);
            Assert.Contains(moneyDetails[0].MeanOfPayment, _cash);

            UITestsFixture.OverloadOldSimulator();
        }


        [Theory]
        [InlineData(1)]
        public void WashGoBackFromCashPayementToAtlThenCreditCardPayment(int j)
        {
            UITestsFixture.OverloadSimulator("Simulator4");

            // Wash
            // Main page
            _driver.Navigate().GoToUrl(_url);

            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(1000);

            // Program page
            WashChoice.ChoiceProgram(j, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            //Payement page
            // Click on the payement method with cash
            _driver.FindElement(By.Id("Bill")).Click();
            Utils.WaitOnElementVisible(_driver, ElementType.Class, "total_amount");
            Thread.Sleep(2000);

            for (int i = 0; i < 9; i++)
            {
                Utils.WaitAndClickOnElement(_driver, ElementType.Class, "back-button");
                Thread.Sleep(1000);
            }

            Thread.Sleep(1000);


            var simulatorStats = UITestsFixture.GetSimulatorStats();
            var moneyDetails = simulatorStats.MoneyDetails;

            Assert.Single(moneyDetails);
            Assert.Equal(1, moneyDetails[0].Amount);
            Assert.Equal(1, simulatorStats.PayedPrice);
            Assert.Equal(draveza.model.ExitStatus.UserCancel, simulatorStats.Status);
            Assert.Contains(moneyDetails[0].MeanOfPayment, _cash);

            WashChoice.ChoiceProgram(j, _driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            // Two prompts in a row use the id "yes", and the pause separates the two clicks.
            Thread.Sleep(500);
            _driver.FindElement(By.Id("yes")).Click();

            // Go Back to the main page
            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector("#ticket_no")));
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();

            Thread.Sleep(2000);

            simulatorStats = UITestsFixture.GetSimulatorStats();
            moneyDetails = simulatorStats.MoneyDetails;

            Assert.Single(moneyDetails);
            // A card payment must cover exactly the total price.
            Assert.Equal(simulatorStats.TotalPrice, simulatorStats.PayedPrice);
            Assert.Equal(draveza.model.Payment.EPaymentType.CreditCard.ToString(), moneyDetails[0].MeanOfPayment);

            UITestsFixture.OverloadOldSimulator();
        } 


        /// <summary>
        /// Return must be at all stages of program, hence this Theory
        /// </summary>
        [Theory]
        [InlineData(1)]
        public void WashGoBackFromSinglePaymentMean(int j)
        {
            // This simulator setup offers a single payment means, so no payment-method page is
            // clicked.
            UITestsFixture.OverloadSimulator("SimulatorSinglePaymentMean");

            // Wash
            // Main page
            _driver.Navigate().GoToUrl(_url);
            Thread.Sleep(300);
            // Program page
            _ = new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));

            Thread.Sleep(100);
            WashChoice.ChoiceProgram(j, _driver);
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "ignore_notification");
            Thread.Sleep(100);
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "promo-code-answer-no");
            Thread.Sleep(100);
            // The test goes back from after the promo answer and answers no again, checking that
            // the flow resumes.
            Utils.WaitAndClickOnElement(_driver, ElementType.Class, "back-button");
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "promo-code-answer-no");
            // The long pause lets the payment complete before the ticket prompt.
            Thread.Sleep(5000);
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "ticket_no");
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "optin_no");

            // The null-conditional makes a missing element give null text, which the assertion
            // below rejects.
            var text = Utils.WaitOnElementVisible(_driver, ElementType.Class, "end-content")?.Text;

            Assert.False(string.IsNullOrWhiteSpace(text));

            UITestsFixture.OverloadOldSimulator();
        }
    }
}
