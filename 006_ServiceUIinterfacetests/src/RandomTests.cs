using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Xunit;
using SeleniumExtras.WaitHelpers;
using OpenQA.Selenium.Support.UI;
using System;
using System.Threading;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Points at port 5000, while PaymentTests uses 8080; both share the collection's single
    /// browser.
    /// </summary>
    [Collection("UI Tests")]
    public class RandomTests
    {
        private ChromeDriver _driver;
        private readonly string _url = "http://localhost:5000/";

        public RandomTests(UITestsFixture fixture)
        {
            _driver = fixture.Driver;
        }

        [Fact]
        public void IsAvalableService()
        {
            _driver.Navigate().GoToUrl(_url);

            // ElementExists only checks that the element is in the DOM. The short sleep after it
            // gives the start screen a moment before it is checked or clicked.
            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            Assert.True(_driver.FindElement(By.ClassName("touch-screen")).Displayed, "Service not found");
        }

        [Fact]
        public void GoToChooseMainService()
        {
            _driver.Navigate().GoToUrl(_url);

            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            // Touching the start screen should bring up the service choice, #screen.
            _driver.FindElement(By.ClassName("touch-screen")).Click();
            Assert.True(_driver.FindElement(By.Id("screen")).Displayed, "Service not found");
        }

        [Fact]
        public void ReturnBackFromChooseMainService()
        {
            UITestsFixture.OverloadSimulator("Simulator4");
            _driver.Navigate().GoToUrl(_url);

            WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector(".touch-screen")));
            Thread.Sleep(100);

            _driver.FindElement(By.ClassName("touch-screen")).Click();
            _driver.FindElement(By.ClassName("back-button")).Click();
            Assert.True(_driver.FindElement(By.Id("atl")).Displayed, "Service not found");
            // Puts back the simulator that was in place before the override at the start of this
            // test.
            UITestsFixture.OverloadOldSimulator();
        }
    }
}
