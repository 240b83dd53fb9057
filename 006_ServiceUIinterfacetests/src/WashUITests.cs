using System;
using System.Threading;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;
using Xunit;
using SeleniumExtras.WaitHelpers;
using System.Text.Json;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. That matters here because they share
    /// the fixture's browser and switch its simulator with static calls.
    /// </summary>
    [CollectionAttribute("UI Tests")]
    public class WashUITests
    {
        /// <summary>
        /// Owned by the fixture and shared by every test in the collection. It is never closed
        /// here.
        /// </summary>
        private ChromeDriver _driver;
        /// <summary>
        /// Every test first navigates here, so no screen state carries over from the previous test.
        /// </summary>
        private readonly string _url = "http://localhost:8080/";

        /// <summary>
        /// xUnit injects the collection fixture, so all tests reuse the same browser instance.
        /// </summary>
        public WashUITests(UITestsFixture fixture)
        {
            _driver = fixture.Driver;
        }

        [Fact]
        public void WashGoBackFromTemperaturePage()
        {
            _driver.Navigate().GoToUrl(_url);
            Thread.Sleep(1000);

            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "atl");
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "wash");

            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "choice_3");
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "choice_0");

            // Blocks until the browser reports document.readyState "complete". After 10 s
            // WebDriverWait throws WebDriverTimeoutException.
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(d => ((IJavaScriptExecutor)d).ExecuteScript("return document.readyState").Equals("complete"));

            Utils.WaitAndClickOnElement(_driver, ElementType.Class, "back-button");

            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(d => ((IJavaScriptExecutor)d).ExecuteScript("return document.readyState").Equals("complete"));

            // Two back controls are used: the back-button class first, then the element with id
            // "back". Afterwards the weight page, with choice_3, must be showing.
            Utils.WaitAndClickOnElement(_driver, ElementType.Id, "back");

            Assert.True(_driver.FindElement(By.Id("choice_3")).Displayed, "Page weight not found");
        }

        [Fact]
        public void WashGoBackFromSanitizer()
        {
            _driver.Navigate().GoToUrl(_url);
            // ElementExists only checks presence in the DOM, not visibility or clickability. The
            // sleep that follows gives the screen time before the first click.
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(500);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            Thread.Sleep(100);
            _driver.FindElement(By.Id("choice_2")).Click();
            // After this click, four forward steps follow the weight page: the weight choice, this
            // temperature choice and two add-ons. The four back clicks below undo exactly those
            // steps, so the weight page should be showing again.
            _driver.FindElement(By.Id("choice_40")).Click();
            _driver.FindElement(By.Id("add_addon")).Click();
            _driver.FindElement(By.Id("add_addon")).Click();
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("back-button")).Click();
            _driver.FindElement(By.ClassName("back-button")).Click();
            _driver.FindElement(By.ClassName("back-button")).Click();
            _driver.FindElement(By.ClassName("back-button")).Click();

            Assert.True(_driver.FindElement(By.Id("choice_3")).Displayed, "Page weight not found");
        }

        [Theory]
        [InlineData("choice_40")]
        [InlineData("choice_60")]
        public void WashCheckCompleteCycleDoorOpened(string elementId)
        {
            // Switches the simulated machine to a door-opened scenario, so the end of the cycle
            // reports the door as open.
            UITestsFixture.OverloadSimulator("SimulatorDoorOpened");
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(1000);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            Thread.Sleep(200);
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ignore_notification")).Click();

            // promo page
            _driver.FindElement(By.ClassName("promo-btn")).Click();

            // payment page
            _driver.FindElement(By.Id("CreditCard")).Click();
            // Confirms the credit-card payment.
            _driver.FindElement(By.Id("yes")).Click();

            // get ticket page
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector("#ticket_no")));
            _driver.FindElement(By.Id("ticket_no")).Click();

            _driver.FindElement(By.Id("optin_no")).Click();

            // FindElement throws when nothing matches, so this line is the check that the
            // door-still-open screen appears.
            _driver.FindElement(By.ClassName("still-open"));

            // Puts the default simulator back for later tests in the collection. Keep it as the
            // last step.
            UITestsFixture.OverloadOldSimulator();
        }

        [Theory]
        [InlineData("choice_40")]
        [InlineData("choice_60")]
        public void WashCheckErrorMessageInvalidPromoCode(string elementId)
        {
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ignore_notification")).Click();

            // promo page
            _driver.FindElement(By.Id("promo-code-answer-yes")).Click();

            // The code ABC is expected to be rejected. ABCD is used as the fixed-type code and
            // ABCDE as the percentage-type code.
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();

            // Each error screen uses its own class name: "invalid-promo-text" here, "invalid_text"
            // for the phone and "invalid-text" for e-mail.
            string valueAfterMessage = _driver.FindElement(By.ClassName("invalid-promo-text")).Text;
            Assert.True(valueAfterMessage.Equals("VOTRE CODE PROMO EST INVALIDE"), "wrong promotion code is passed");

        }
        /// <summary>
        /// Expected totals must match the displayed text exactly, including two decimals and the
        /// euro sign.
        /// </summary>
        [Theory]
        [InlineData("choice_40", "MONTANT TOTAL 4.00€")]
        [InlineData("choice_60", "MONTANT TOTAL 5.00€")]
        public void WashCheckAmountWithValidPromoCodeFixeType(string elementId, string amountStr)
        {
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(500);

            _driver.FindElement(By.ClassName("touch-screen")).Click();
            Thread.Sleep(500);
            _driver.FindElement(By.Id("wash")).Click();
            Thread.Sleep(100);
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ignore_notification")).Click();

            // promo page    
            _driver.FindElement(By.Id("promo-code-answer-yes")).Click();

            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("D")).Click();
            _driver.FindElement(By.Id("valid-promo-btn")).Click();

            string valueAfterMessage = _driver.FindElement(By.ClassName("total_amount")).Text;
            Assert.True(valueAfterMessage.Equals(amountStr), "Choose amount different to displayed amount");
        }

        [Fact]
        public void WashColdCheckAmountWithValidPromoCodeFixeType()
        {
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id("choice_0")).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ignore_notification")).Click();

            // promo page    
            _driver.FindElement(By.Id("promo-code-answer-yes")).Click();

            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("D")).Click();
            // On the cold path the promo code is confirmed with the addon-button-ok class instead
            // of valid-promo-btn.
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();

            string valueAfterMessage = _driver.FindElement(By.ClassName("total_amount")).Text;
            Assert.True(valueAfterMessage.Equals("MONTANT TOTAL 3.00€"), "Choose amount different to displayed amount");
        }

        /// <summary>
        /// The percentage code gives 4.50 for choice_40, 5.40 for choice_60 and 3.60 for cold. The
        /// fixed code gives 4.00, 5.00 and 3.00.
        /// </summary>
        [Theory]
        [InlineData("choice_40", "MONTANT TOTAL 4.50€")]
        [InlineData("choice_60", "MONTANT TOTAL 5.40€")]
        public void WashCheckAmountWithValidPromoCodePercentageType(string elementId, string montant)
        {
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(500);
            _driver.FindElement(By.ClassName("touch-screen")).Click();
            Thread.Sleep(500);
            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ignore_notification")).Click();

            // promo page    
            _driver.FindElement(By.Id("promo-code-answer-yes")).Click();

            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("D")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("valid-promo-btn")).Click();

            string valueAfterMessage = _driver.FindElement(By.ClassName("total_amount")).Text;
            Assert.True(valueAfterMessage.Equals(montant), "Choose amount different to displayed amount");
        }

        [Fact]
        public void WashColdCheckAmountWithValidPromoCodePercentageType()
        {
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id("choice_0")).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ignore_notification")).Click();

            // promo page
            _driver.FindElement(By.Id("promo-code-answer-yes")).Click();

            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("D")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();

            string valueAfterMessage = _driver.FindElement(By.ClassName("total_amount")).Text;
            Assert.True(valueAfterMessage.Equals("MONTANT TOTAL 3.60€"), "Choose amount different to displayed amount");
        }

        [Theory]
        [InlineData("choice_40")]
        [InlineData("choice_60")]
        public void WashCheckSetValidPhoneNumber(string elementId)
        {
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            // ok_notification leads to the phone keypad, while ignore_notification goes straight
            // to the promo page.
            _driver.FindElement(By.Id("ok_notification")).Click();

            for (int i = 0; i < 10; i++)
            {
                // i.ToString() yields "0" to "9", the ids of the keypad keys.
                _driver.FindElement(By.Id(i.ToString())).Click();
            }
            _driver.FindElement(By.Id("phone_ok")).Click();

            // Absolute XPath to the page heading, so any change in the page layout breaks it. The
            // expected text uses a typographic apostrophe, and Equals compares character by
            // character.
            string valueAfterMessage = _driver.FindElement(By.XPath("/html/body/div/div/div[2]/h1")).Text;
            Assert.True(valueAfterMessage.Equals("J’AI UN CODE PROMO"), "Promo code page not displayed");
        }


        [Theory]
        [InlineData("choice_40")]
        [InlineData("choice_60")]
        public void WashCheckSetInvalidPhoneNumber(string elementId)
        {
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(500);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ok_notification")).Click();

            // The same ten keys pressed in reverse give 9876543210, which the screen must reject.
            for (int i = 9; i >= 0; i--)
            {
                _driver.FindElement(By.Id(i.ToString())).Click();
            }
            _driver.FindElement(By.Id("phone_ok")).Click();
            Thread.Sleep(100);
            string valueAfterMessage = _driver.FindElement(By.ClassName("invalid_text")).Text;
            Assert.True(valueAfterMessage.Equals("VOTRE NUMÉRO DE TÉLÉPHONE EST INVALIDE"), "Message error phone number not displayed");
        }


        [Theory]
        [InlineData("choice_40")]
        [InlineData("choice_60")]
        public void WashCheckOptinSms(string elementId)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ok_notification")).Click();

            for (int i = 0; i < 10; i++)
            {
                _driver.FindElement(By.Id(i.ToString())).Click();
            }
            _driver.FindElement(By.Id("phone_ok")).Click();

            // promo page  
            _driver.FindElement(By.Id("promo-code-answer-no")).Click();

            // payment page
            _driver.FindElement(By.Id("CreditCard")).Click();
            _driver.FindElement(By.Id("yes")).Click();

            // get ticket page
            _driver.FindElement(By.Id("ticket_no")).Click();
            _driver.FindElement(By.Id("optin_sms")).Click();

            // An input holds its text in the value attribute, not in Text.
            var element = _driver.FindElement(By.CssSelector("#screen input"));
            // Digits 0 to 9 clicked in order gave "0123456789". This checks that the number
            // entered before the promo page is pre-filled on the SMS opt-in screen.
            Assert.True(element.GetAttribute("value").Equals("0123456789"), "Phone number not saved");

            _driver.FindElement(By.Id("backspace")).Click();

            _driver.FindElement(By.Id("phone_ok")).Click();

            Thread.Sleep(100);
            string valueAfterMessage = _driver.FindElement(By.ClassName("invalid_text")).Text;
            Assert.True(valueAfterMessage.Equals("VOTRE NUMÉRO DE TÉLÉPHONE EST INVALIDE"), "Message error phone number not displayed");

            _driver.FindElement(By.Id("9")).Click();
            _driver.FindElement(By.Id("phone_ok")).Click();

            // by return home page screen disappear
            _driver.FindElement(By.ClassName("end-content"));

            UITestsFixture.OverloadOldSimulator();
        }

        [Theory]
        [InlineData("choice_40")]
        [InlineData("choice_60")]
        public void WashCheckOptinEmail(string elementId)
        {
            UITestsFixture.OverloadSimulator("Simulator1");
            _driver.Navigate().GoToUrl(_url);
            new WebDriverWait(_driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);
            _driver.FindElement(By.ClassName("touch-screen")).Click();

            _driver.FindElement(By.Id("wash")).Click();
            _driver.FindElement(By.Id("choice_3")).Click();
            _driver.FindElement(By.Id(elementId)).Click();
            // addon page
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();
            _driver.FindElement(By.Id("ignore_addon")).Click();

            _driver.FindElement(By.Id("ignore_notification")).Click();

            // promo page  
            _driver.FindElement(By.Id("promo-code-answer-no")).Click();

            // payment page
            _driver.FindElement(By.Id("Bill")).Click();

            // get ticket page
            _driver.FindElement(By.Id("ticket_email")).Click();

            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("B")).Click();
            _driver.FindElement(By.Id("at")).Click();
            _driver.FindElement(By.Id("A")).Click();
            _driver.FindElement(By.Id("C")).Click();
            _driver.FindElement(By.Id("E")).Click();
            _driver.FindElement(By.Id("dot")).Click();
            _driver.FindElement(By.Id("F")).Click();
            _driver.FindElement(By.Id("R")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();

            _driver.FindElement(By.Id("optin_mail")).Click();

            var element = _driver.FindElement(By.CssSelector("#screen input"));
            Assert.True(element.GetAttribute("value").Equals("AB@ACE.FR"));

            _driver.FindElement(By.Id("backspace")).Click();
            _driver.FindElement(By.Id("backspace")).Click();
            _driver.FindElement(By.Id("backspace")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();

            string valueAfterMessage = _driver.FindElement(By.ClassName("invalid-text")).Text;
            Assert.True(valueAfterMessage.Equals("VOTRE ADRESSE EMAIL EST INVALIDE"), "Error message Email not displayed");

            _driver.FindElement(By.Id("dot")).Click();
            _driver.FindElement(By.Id("F")).Click();
            _driver.FindElement(By.Id("R")).Click();
            _driver.FindElement(By.ClassName("addon-button-ok")).Click();

            // by return home page screen disappear
            _driver.FindElement(By.ClassName("end-content"));

            UITestsFixture.OverloadOldSimulator();
        }
    }
}
