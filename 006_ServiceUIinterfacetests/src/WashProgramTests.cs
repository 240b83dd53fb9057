using System;
using Xunit;

using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using SeleniumExtras.WaitHelpers;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so the shared browser and the
    /// simulator switch are never used by two tests at once; a test moved to another collection
    /// loses that.
    /// </summary>
    [CollectionAttribute("UI Tests")]
    public class WashProgramTests
    {
        private ChromeDriver _driver;
        /// <summary>
        /// The kiosk app has to be served at this address before the run.
        /// </summary>
        private readonly string _url = "http://localhost:5000/";

        /// <summary>
        /// The driver comes from the shared fixture, so the page keeps whatever state the previous
        /// test left; that is why each test starts by loading the home URL.
        /// </summary>
        public WashProgramTests(UITestsFixture fixture)
        {
            _driver = fixture.Driver;
        }

        [Theory]
        [InlineData(1,"MONTANT TOTAL 4.00€")]
        [InlineData(2,"MONTANT TOTAL 4.50€")]
        [InlineData(3,"MONTANT TOTAL 5.50€")]
        [InlineData(4,"MONTANT TOTAL 5.00€")]
        [InlineData(5,"MONTANT TOTAL 5.50€")]
        [InlineData(6,"MONTANT TOTAL 5.50€")]
        [InlineData(7,"MONTANT TOTAL 6.50€")]
        [InlineData(8,"MONTANT TOTAL 6.00€")]
        [InlineData(9,"MONTANT TOTAL 7.00€")]
        [InlineData(10,"MONTANT TOTAL 6.00€")]
        [InlineData(11,"MONTANT TOTAL 6.50€")]
        [InlineData(12,"MONTANT TOTAL 6.50€")]
        [InlineData(13,"MONTANT TOTAL 7.50€")]
        [InlineData(14,"MONTANT TOTAL 7.00€")]
        [InlineData(15,"MONTANT TOTAL 8.00€")]

        public void  CheckTotalAmountCompleteCycleCreditCardPayement(int j,string montant)
        {
            // Called before the page is loaded; the OverloadOldSimulator call at the end of the
            // test is its pair, and every test here keeps that order.
            UITestsFixture.OverloadSimulator("Simulator4");
            _driver.Navigate().GoToUrl(_url);
            /*We initiate a wash. We take the credit card option for payment. We check that the price displayed for the payment is the correct one*/
            WashChoice.ChoiceProgram(j,_driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            // Skips the promo code, so the total is the full program price.
            _driver.FindElement(By.ClassName("promo-btn")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            // FindElement throws when nothing matches, so a missing total fails the test here; the
            // ! only silences the nullable warning.
            string totalAmount = _driver.FindElement(By.ClassName("total_amount"))!.Text;
            // The comparison is exact, so the label, the two decimals and the euro sign all have
            // to match the data rows.
            Assert.True(totalAmount.Equals(montant), "Choose amount different to displayed amount");
            // The clicks follow the screen order: confirm, no receipt, no newsletter, then start
            // the cycle; a skipped or reordered screen makes the next FindElement fail.
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_no")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            /*We already know that the cycle go until the end because tests SequenceCompleteCycle had been passed.So we don't wait to 
            test this part.The result of this test is that the end cycle message is correct.That's all we want for this test!*/
            string message = _driver.FindElement(By.ClassName("end-content"))!.Text;
            Assert.True(message.Equals("MERCI DE VOTRE CONFIANCE ET À BIENTÔT"), "End of cycle message is not correct");

            /*The home page appear again.*/
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10))  
                .Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed,"No home page displayed");

            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Each total is exactly 1.00€ below the same program in the first table, so code ABCD
        /// takes a fixed amount off: program 1 is 4.00€ there and 3.00€ here, program 15 is 8.00€
        /// and 7.00€.
        /// </summary>
        [Theory]
        [InlineData(1,"MONTANT TOTAL 3.00€")]
        [InlineData(2,"MONTANT TOTAL 3.50€")]
        [InlineData(3,"MONTANT TOTAL 4.50€")]
        [InlineData(4,"MONTANT TOTAL 4.00€")]
        [InlineData(5,"MONTANT TOTAL 4.50€")]
        [InlineData(6,"MONTANT TOTAL 4.50€")]
        [InlineData(7,"MONTANT TOTAL 5.50€")]
        [InlineData(8,"MONTANT TOTAL 5.00€")]
        [InlineData(9,"MONTANT TOTAL 6.00€")]
        [InlineData(10,"MONTANT TOTAL 5.00€")]
        [InlineData(11,"MONTANT TOTAL 5.50€")]
        [InlineData(12,"MONTANT TOTAL 5.50€")]
        [InlineData(13,"MONTANT TOTAL 6.50€")]
        [InlineData(14,"MONTANT TOTAL 6.00€")]
        [InlineData(15,"MONTANT TOTAL 7.00€")]

        public void CheckTotalAmountPromoCodeSendReceiptAndOptin(int j,string montant)
        {
            UITestsFixture.OverloadSimulator("Simulator4");
            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(j,_driver);
            _driver.FindElement(By.Id("ignore_notification")).Click();
            // This absolute path picks the element that opens the code keypad used below; it stops
            // matching if the nesting of divs above it changes.
            _driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[2]")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("D")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            string totalAmount = _driver.FindElement(By.ClassName("total_amount"))!.Text;
            Assert.True(totalAmount.Equals(montant), "Choose amount different to displayed amount");
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_email")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("S")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("at")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("I")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("dot")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("X")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("P")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("optin_mail")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            string message = _driver.FindElement(By.ClassName("end-content"))!.Text;
            Assert.True(message.Equals("MERCI DE VOTRE CONFIANCE ET À BIENTÔT"), "End of cycle message is not correct");

            /*The home page appear again.*/
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10))  
                .Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed,"No home page displayed");

            UITestsFixture.OverloadOldSimulator();
        }

        /// <summary>
        /// Each total is the full price from the first table less 10 percent, kept to two decimals:
        /// program 1 goes from 4.00€ to 3.60€, program 2 from 4.50€ to 4.05€, program 15 from 8.00€
        /// to 7.20€.
        /// </summary>
        [Theory]
        [InlineData(1,"MONTANT TOTAL 3.60€")]
        [InlineData(2,"MONTANT TOTAL 4.05€")]
        [InlineData(3,"MONTANT TOTAL 4.95€")]
        [InlineData(4,"MONTANT TOTAL 4.50€")]
        [InlineData(5,"MONTANT TOTAL 4.95€")]
        [InlineData(6,"MONTANT TOTAL 4.95€")]
        [InlineData(7,"MONTANT TOTAL 5.85€")]
        [InlineData(8,"MONTANT TOTAL 5.40€")]
        [InlineData(9,"MONTANT TOTAL 6.30€")]
        [InlineData(10,"MONTANT TOTAL 5.40€")]
        [InlineData(11,"MONTANT TOTAL 5.85€")]
        [InlineData(12,"MONTANT TOTAL 5.85€")]
        [InlineData(13,"MONTANT TOTAL 6.75€")]
        [InlineData(14,"MONTANT TOTAL 6.30€")]
        [InlineData(15,"MONTANT TOTAL 7.20€")]

        public void CheckTotalAmountPercentagePromoCodeSendReceiptAndOptin(int j,string montant)
        {
            UITestsFixture.OverloadSimulator("Simulator4");
            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(j,_driver); 
            _driver.FindElement(By.Id("ignore_notification")).Click();
            _driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[2]")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("D")).Click();
            // The fifth letter makes the code ABCDE, which gives the percentage totals above
            // instead of the fixed reduction of ABCD.
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("CreditCard")).Click();
            string totalAmount = _driver.FindElement(By.ClassName("total_amount"))!.Text;
            Assert.True(totalAmount.Equals(montant), "Choose amount different to displayed amount");
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_email")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("S")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("at")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("I")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("dot")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("X")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("P")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("optin_mail")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            string message = _driver.FindElement(By.ClassName("end-content"))!.Text;
            Assert.True(message.Equals("MERCI DE VOTRE CONFIANCE ET À BIENTÔT"), "End of cycle message is not correct");

            /*The home page appear again.*/
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10))  
                .Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed,"No home page displayed");

            UITestsFixture.OverloadOldSimulator();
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

        public void SetPhoneNumberCheckEmailSavedForOptin(int j)
        {
            UITestsFixture.OverloadSimulator("Simulator4");
            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(j,_driver); 
            // Accepting the notification leads to the phone keypad, which the other tests skip
            // with ignore_notification.
            _driver.FindElement(By.Id("ok_notification")).Click();
            for(int i=0;i<10;i++)
            {
                // The keypad buttons use the digits themselves as ids, so this types 0123456789.
                _driver.FindElement(By.Id(i.ToString())).Click();
            }          
            _driver.FindElement(By.Id("phone_ok")).Click();
            _driver.FindElement(By.XPath("/html/body/div/div/div[2]/div/div[2]")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("D")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            // After Bill the flow goes straight to the receipt choice, while CreditCard is
            // followed by a "yes" confirmation.
            _driver.FindElement(By.Id("Bill")).Click();
            _driver.FindElement(By.Id("ticket_email")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("S")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("at")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("I")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("dot")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("X")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("P")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("optin_mail")).Click();
            // The newsletter field is expected to come filled with the address just typed for the
            // receipt, so nothing is typed here.
            Assert.True(_driver.FindElement(By.CssSelector("#screen input")).GetAttribute("value").Equals("TEST@MAIL.EXAMPLE"));
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            string message = _driver.FindElement(By.ClassName("end-content"))!.Text;
            Assert.True(message.Equals("MERCI DE VOTRE CONFIANCE ET À BIENTÔT"),"End of cycle message is not correct");

            /*The home page appear again.*/
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10))  
                .Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed,"No home page displayed");

            UITestsFixture.OverloadOldSimulator();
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

        public void SetInvalidPhoneNumberInvalidEmail(int j)
        {
            UITestsFixture.OverloadSimulator("Simulator4");
            _driver.Navigate().GoToUrl(_url);
            WashChoice.ChoiceProgram(j,_driver); 
            _driver.FindElement(By.Id("ok_notification")).Click();
            // Digits go in as 9876543210, which the kiosk rejects, while the ascending 0123456789
            // in the previous test is accepted.
            for(int i=9;i>=0;i--)/*That creates an invalid phone number*/
            {
                _driver.FindElement(By.Id(i.ToString())).Click();
            }          
            _driver.FindElement(By.Id("phone_ok")).Click();
            string messageErrorDisplayedNumberInvalid = _driver.FindElement(By.ClassName("invalid_text"))!.Text;
            Assert.True(messageErrorDisplayedNumberInvalid.Equals("VOTRE NUMÉRO DE TÉLÉPHONE EST INVALIDE"),"Message error phone number not displayed");
             // Removing the last 0 leaves 987654321; the test then expects the next screen, so a
             // rejection here shows up as the promo button not being found.
             _driver.FindElement(By.Id("backspace")).Click();/*We erase the last digit and confirm the number again*/
             _driver.FindElement(By.Id("phone_ok")).Click();
            _driver.FindElement(By.ClassName("promo-btn")).Click();/*Promo code skipped*/
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();
            _driver.FindElement(By.Id("ticket_email")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("S")).Click();
            _driver.FindElement(By.Id("T")).Click();
            _driver.FindElement(By.Id("at")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("I")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("dot")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("X")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("P")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("optin_mail")).Click();
            Assert.True(_driver.FindElement(By.CssSelector("#screen input")).GetAttribute("value").Equals("TEST@MAIL.EXAMPLE"));
            // The seven presses remove "EXAMPLE" and leave "TEST@MAIL.", with the dot still in
            // place, so the address is rejected for having nothing after the dot.
            for(int i=0;i<7;i++)/*We erase the end of the email after the dot to make it invalid*/
            {
                _driver.FindElement(By.Id("backspace")).Click();
            }
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            string messageErrorDisplayedEmailInvalid= _driver.FindElement(By.ClassName("invalid-text"))!.Text;
            Assert.True(messageErrorDisplayedEmailInvalid.Equals("VOTRE ADRESSE EMAIL EST INVALIDE"),"Error message Email not displayed");
            _driver.FindElement(By.Id("E")).Click();/*We type again the end of the email we had erased.*/
            _driver.FindElement(By.Id("X")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("M")).Click();
            _driver.FindElement(By.Id("P")).Click();
            _driver.FindElement(By.Id("L")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();
            _driver.FindElement(By.Id("launch_cycle")).Click();

            string message = _driver.FindElement(By.ClassName("end-content"))!.Text;
            Assert.True(message.Equals("MERCI DE VOTRE CONFIANCE ET À BIENTÔT"),"End of cycle message is not correct");

            /*The home page appear again.*/
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10))  
                .Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed,"No home page displayed");
            UITestsFixture.OverloadOldSimulator();
        }
        
    }
}
