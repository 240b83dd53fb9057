using System;
using System.Collections.Generic;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Xunit;
using SeleniumExtras.WaitHelpers;
using OpenQA.Selenium.Support.UI;
using System.Threading;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel, so tests here take turns with
    /// RandomTests on the one browser and the one simulator.
    /// </summary>
    [Collection("UI Tests")]
    public class PaymentTests
    {
        private ChromeDriver _driver;
        private readonly string _url = "http://localhost:8080/";
        /// <summary>
        /// Each test that reads this log deletes it first, so result[0] is always the first entry
        /// written during that test.
        /// </summary>
        private readonly string _paymentFile = "/draveza/simulator/payment.txt";


        public PaymentTests(UITestsFixture fixture)
        {
            _driver = fixture.Driver;
        }

        /// <summary>
        /// j is the wash program index (1 to 15). An accepted payment is expected to log four lines
        /// in order: opened(amount)-method, suspended, refund(0.00), closed.
        /// </summary>
        [Theory]
        [InlineData(1, "opened(4.00)-CreditCard")]
        [InlineData(2, "opened(4.50)-CreditCard")]
        [InlineData(3, "opened(5.50)-CreditCard")]
        [InlineData(4, "opened(5.00)-CreditCard")]
        [InlineData(5, "opened(5.50)-CreditCard")]
        [InlineData(6, "opened(5.50)-CreditCard")]
        [InlineData(7, "opened(6.50)-CreditCard")]
        [InlineData(8, "opened(6.50)-CreditCard")]
        [InlineData(9, "opened(7.50)-CreditCard")]
        [InlineData(10, "opened(6.00)-CreditCard")]
        [InlineData(11, "opened(6.50)-CreditCard")]
        [InlineData(12, "opened(6.50)-CreditCard")]
        [InlineData(13, "opened(7.50)-CreditCard")]
        [InlineData(14, "opened(7.00)-CreditCard")]
        [InlineData(15, "opened(8.00)-CreditCard")]
        public void PaymentAcceptedCard(int j, string amountAndPaymentType)
        {
            UITestsFixture.DeleteFile(_paymentFile);
            UITestsFixture.OverloadSimulator("Simulator1");

            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(j, _driver);

            // The wash flow shows a notification that has to be dismissed first; the dryer tests
            // go straight to the payment step.
            _driver.FindElement(By.Id("ignore_notification")).Click();
            // Leaves the promo step without a code. PaymentAcceptedCardWithCodePromo enters a code
            // here instead, and its expected amounts are 1.00 lower (program 1: 4.00 becomes
            // 3.00).
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            // Card payment needs this confirmation; the bill flow goes from the Bill button
            // straight to ticket_no.
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            Thread.Sleep(1000);
            List<string> result = UITestsFixture.ReadFile(_paymentFile);
            Assert.NotNull(result);
            Assert.NotEmpty(result);
            Assert.True(result[0].Equals(amountAndPaymentType));
            Assert.True(result[1].Equals("suspended"));
            Assert.True(result[2].Equals("refund(0.00)"));
            Assert.True(result[3].Equals("closed"));
            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Same four-line log as the card test, with Bill as the method.
        /// </summary>
        [Theory]
        [InlineData(1, "opened(4.00)-Bill")]
        [InlineData(2, "opened(4.50)-Bill")]
        [InlineData(3, "opened(5.50)-Bill")]
        [InlineData(4, "opened(5.00)-Bill")]
        [InlineData(5, "opened(5.50)-Bill")]
        [InlineData(6, "opened(5.50)-Bill")]
        [InlineData(7, "opened(6.50)-Bill")]
        [InlineData(8, "opened(6.50)-Bill")]
        [InlineData(9, "opened(7.50)-Bill")]
        [InlineData(10, "opened(6.00)-Bill")]
        [InlineData(11, "opened(6.50)-Bill")]
        [InlineData(12, "opened(6.50)-Bill")]
        [InlineData(13, "opened(7.50)-Bill")]
        [InlineData(14, "opened(7.00)-Bill")]
        [InlineData(15, "opened(8.00)-Bill")]
        public void PaymentAcceptedBill(int i, string amountAndPaymentType)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            UITestsFixture.DeleteFile(_paymentFile);

            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(i, _driver);

            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("Bill")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            List<string> result = UITestsFixture.ReadFile(_paymentFile);
            Assert.NotNull(result);
            Assert.NotEmpty(result);
            // The message shows the logged line, so a failure reports what was actually written.
            Assert.True(result[0].Equals(amountAndPaymentType), "amountAndPaymentType => " + result[0]);
            Assert.True(result[1].Equals("suspended"), "suspended => " + result[1]);
            Assert.True(result[2].Equals("refund(0.00)"), "refund(0.00) => " + result[2]);
            Assert.True(result[3].Equals("closed"), "closed => " + result[3]);
        }

        /// <summary>
        /// The first card attempt runs under SimulatorPaymentError and is refused. The log then
        /// holds opened and closed for it, followed by the full accepted sequence for the retry.
        /// </summary>
        [Theory]
        [InlineData(1, "opened(4.00)-CreditCard")]
        [InlineData(2, "opened(4.50)-CreditCard")]
        [InlineData(3, "opened(5.50)-CreditCard")]
        [InlineData(4, "opened(5.00)-CreditCard")]
        [InlineData(5, "opened(5.50)-CreditCard")]
        [InlineData(6, "opened(5.50)-CreditCard")]
        [InlineData(7, "opened(6.50)-CreditCard")]
        [InlineData(8, "opened(6.50)-CreditCard")]
        [InlineData(9, "opened(7.50)-CreditCard")]
        [InlineData(10, "opened(6.00)-CreditCard")]
        [InlineData(11, "opened(6.50)-CreditCard")]
        [InlineData(12, "opened(6.50)-CreditCard")]
        [InlineData(13, "opened(7.50)-CreditCard")]
        [InlineData(14, "opened(7.00)-CreditCard")]
        [InlineData(15, "opened(8.00)-CreditCard")]
        public void PaymentRefusedCardChange(int i, string amountAndPaymentType)
        {
            UITestsFixture.DeleteFile(_paymentFile);
            UITestsFixture.OverloadSimulator("SimulatorPaymentError");

            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(i, _driver);

            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            // The normal simulator goes back in only after the first attempt has been sent and
            // before the retry. Swapping earlier lets the first attempt through, and swapping
            // later gets the retry refused too.
            UITestsFixture.OverloadOldSimulator();
            // Gives the refusal screen time to show the change button.
            Thread.Sleep(3000);
            _driver.FindElement(By.Id("change")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            // Waits up to 10 seconds for the retried card payment to reach the ticket step.
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector("#ticket_no")));
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();
            // Lets the simulator write suspended, refund and closed before the log is read.
            Thread.Sleep(4000);

            List<string> result = UITestsFixture.ReadFile(_paymentFile);
            Assert.NotNull(result);
            Assert.NotEmpty(result);
            Assert.True(result[0].Equals(amountAndPaymentType), "amountAndPaymentType => " + result[0]);
            Assert.True(result[1].Equals("closed"), "closed => " + result[1]);
            Assert.True(result[2].Equals(amountAndPaymentType), "amountAndPaymentType => " + result[2]);
            Assert.True(result[3].Equals("suspended"), "suspended => " + result[3]);
            Assert.True(result[4].Equals("refund(0.00)"), "refund(0.00) => " + result[4]);
            Assert.True(result[5].Equals("closed"), "closed => " + result[5]);
        }


        /// <summary>
        /// Simulator4 is used here; the expected amounts assume the code entered below takes 1.00
        /// off each program.
        /// </summary>
        [Theory]
        [InlineData(1, "opened(3.00)-CreditCard")]
        [InlineData(2, "opened(3.50)-CreditCard")]
        [InlineData(3, "opened(4.50)-CreditCard")]
        [InlineData(4, "opened(4.00)-CreditCard")]
        [InlineData(5, "opened(4.50)-CreditCard")]
        [InlineData(6, "opened(4.50)-CreditCard")]
        [InlineData(7, "opened(5.50)-CreditCard")]
        [InlineData(8, "opened(5.50)-CreditCard")]
        [InlineData(9, "opened(6.50)-CreditCard")]
        [InlineData(10, "opened(5.00)-CreditCard")]
        [InlineData(11, "opened(5.50)-CreditCard")]
        [InlineData(12, "opened(5.50)-CreditCard")]
        [InlineData(13, "opened(6.50)-CreditCard")]
        [InlineData(14, "opened(6.00)-CreditCard")]
        [InlineData(15, "opened(7.00)-CreditCard")]
        public void PaymentAcceptedCardWithCodePromo(int i, string amountAndPaymentType)
        {
            UITestsFixture.DeleteFile(_paymentFile);
            UITestsFixture.OverloadSimulator("Simulator4");

            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(i, _driver);

            _driver.FindElement(By.Id("ignore_notification")).Click();
            // Absolute path to the promo-code entry. Any change in the page's div nesting breaks
            // it.
            _driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[2]")).Click();
            // Keys A, B, C followed by OK make up the code.
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            List<string> result = UITestsFixture.ReadFile(_paymentFile);
            Assert.NotNull(result);
            Assert.True(result[0].Equals(amountAndPaymentType));
            Assert.True(result[1].Equals("suspended"));
            Assert.True(result[2].Equals("refund(0.00)"));
            Assert.True(result[3].Equals("closed"));
        }

        /// <summary>
        /// Opening Bill starts a session that is closed on the way back. A card session for the
        /// same amount follows, so the log shows two opened lines.
        /// </summary>
        [Theory]
        [InlineData(1, "opened(4.00)-Bill", "opened(4.00)-CreditCard")]
        [InlineData(2, "opened(4.50)-Bill", "opened(4.50)-CreditCard")]
        [InlineData(3, "opened(5.50)-Bill", "opened(5.50)-CreditCard")]
        [InlineData(4, "opened(5.00)-Bill", "opened(5.00)-CreditCard")]
        [InlineData(5, "opened(5.50)-Bill", "opened(5.50)-CreditCard")]
        [InlineData(6, "opened(5.50)-Bill", "opened(5.50)-CreditCard")]
        [InlineData(7, "opened(6.50)-Bill", "opened(6.50)-CreditCard")]
        [InlineData(8, "opened(6.50)-Bill", "opened(6.50)-CreditCard")]
        [InlineData(9, "opened(7.50)-Bill", "opened(7.50)-CreditCard")]
        [InlineData(10, "opened(6.00)-Bill", "opened(6.00)-CreditCard")]
        [InlineData(11, "opened(6.50)-Bill", "opened(6.50)-CreditCard")]
        [InlineData(12, "opened(6.50)-Bill", "opened(6.50)-CreditCard")]
        [InlineData(13, "opened(7.50)-Bill", "opened(7.50)-CreditCard")]
        [InlineData(14, "opened(7.00)-Bill", "opened(7.00)-CreditCard")]
        [InlineData(15, "opened(8.00)-Bill", "opened(8.00)-CreditCard")]
        public void PaymentSwitchFromBillToCard(int i, string initialAmountAndPaymentType, string finalAmountAndPaymentType)
        {
            UITestsFixture.DeleteFile(_paymentFile);
            UITestsFixture.OverloadSimulator("Simulator5");

            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(i, _driver);

            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("Bill")).Click();
            // Leaving the bill screen writes the closed entry expected at result[1].
            _driver.FindElement(By.CssSelector("#back > div.back-button")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();
            Thread.Sleep(4000);

            List<string> result = UITestsFixture.ReadFile(_paymentFile);
            Assert.NotNull(result);
            Assert.NotEmpty(result);
            Assert.True(result[0].Equals(initialAmountAndPaymentType), "amountAndPaymentType => " + result[0]);
            Assert.True(result[1].Equals("closed"), "closed => " + result[1]);
            Assert.True(result[2].Equals(finalAmountAndPaymentType), "amountAndPaymentType => " + result[2]);
            Assert.True(result[3].Equals("suspended"), "suspended => " + result[3]);
            Assert.True(result[4].Equals("refund(0.00)"), "refund(0.00) => " + result[4]);
            Assert.True(result[5].Equals("closed"), "closed => " + result[5]);
        }

        /// <summary>
        /// Under SimulatorMaxMin the card reader is unavailable for the dryer. Choosing it must
        /// leave the kiosk on the payment-mode page, whose title is passed in as paymentModePage.
        /// </summary>
        [Theory]
        [InlineData("dry_1", "low", "10", "JE CHOISIS MON MODE DE PAIEMENT")]
        [InlineData("dry_1", "low", "20", "JE CHOISIS MON MODE DE PAIEMENT")]
        [InlineData("dry_1", "medium", "10", "JE CHOISIS MON MODE DE PAIEMENT")]
        /**
         * Malfunction {CREDIT CARD}
         * Dryer {MIN}
         */
        public void PaymentCardNotDisponible(string dryerNumber, string machineTemperature, string dryDuration, string paymentModePage)
        {
            // The payment log is not read here, so it is not cleared.
            UITestsFixture.OverloadSimulator("SimulatorMaxMin");

            _driver.Navigate().GoToUrl(_url);
            DryChoice.ChoiceDryer(_driver, dryerNumber, machineTemperature, dryDuration);
            _driver.FindElement(By.ClassName("promo-btn")).Click();

            // In the payment options, div[1] is the card entry and span[2] is its unavailable
            // marker; div[2] is the bill entry at the same depth.
            Assert.True(_driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[3]/div[1]/span[2]")).Displayed, "Error Payment card available");
            _driver.FindElement(By.Id("CreditCard")).Click();
            // If the title is still the payment-mode heading, the click did not move past payment
            // choice.
            string text = _driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[1]")).Text;
            Assert.True(text.Equals(paymentModePage), "Error Payment card available");
        }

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
        /**
         * Malfunction {BILL}
         */
        public void PaymentBillNotDisponible(int j)
        {
            UITestsFixture.OverloadSimulator("SimulatorMaxMin");

            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(j, _driver);

            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();

            Assert.True(_driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[3]/div[2]/span[2]")).Displayed, "Error Payment bill available");
            _driver.FindElement(By.Id("Bill")).Click();
            string text = _driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[1]")).Text;
            Assert.True(text.Equals("JE CHOISIS MON MODE DE PAIEMENT"), "Error Payment bill available");
        }

        /// <summary>
        /// This simulator writes amounts with a decimal comma and lists both methods. That is why
        /// the expected strings differ from the dot-decimal ones in the other tests.
        /// </summary>
        [Theory]
        [InlineData(1, "opened(4,00)-Coin,Bill")]
        public void PaymentByBillAndCoin(int program, string amountAndPaymentType)
        {
            UITestsFixture.DeleteFile(_paymentFile);
            UITestsFixture.OverloadSimulator("SimulatorCoinBill");

            _driver.Navigate().GoToUrl(_url);
            Thread.Sleep(1000);
            WashChoice.ChoiceProgram(program, _driver);

            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("Coin")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();
            // Gives the simulator time to write its entries before the log is read.
            Thread.Sleep(1000);

            List<string> result = UITestsFixture.ReadFile(_paymentFile);
            Assert.NotNull(result);
            Assert.NotEmpty(result);
            Assert.Equal(amountAndPaymentType, result[0]);
            Assert.Equal("suspended", result[1]);
            Assert.Equal("refund(0,00)", result[2]);
            Assert.Equal("closed", result[3]);
            UITestsFixture.OverloadOldSimulator();
        }
    }
}
