// Stand-in for SeleniumExtras.WaitHelpers.ExpectedConditions (package DotNetSeleniumExtras.WaitHelpers,
// not served here). Only the three conditions the UI tests of 006 pass to WebDriverWait.Until:
// each finds the element with Selenium's own FindElement and returns it once it is in the page,
// displayed, or displayed and enabled; until then it returns null (or lets NoSuchElementException
// through, which WebDriverWait ignores), so the wait polls again.
using System;
using OpenQA.Selenium;

namespace SeleniumExtras.WaitHelpers
{
    public static class ExpectedConditions
    {
        public static Func<IWebDriver, IWebElement> ElementExists(By locator)
        {
            return driver => driver.FindElement(locator);
        }

        public static Func<IWebDriver, IWebElement> ElementIsVisible(By locator)
        {
            return driver => Find(driver, locator, element => element.Displayed);
        }

        public static Func<IWebDriver, IWebElement> ElementToBeClickable(By locator)
        {
            return driver => Find(driver, locator, element => element.Displayed && element.Enabled);
        }

        private static IWebElement Find(IWebDriver driver, By locator, Func<IWebElement, bool> ready)
        {
            try
            {
                var element = driver.FindElement(locator);
                return ready(element) ? element : null;
            }
            catch (StaleElementReferenceException)
            {
                // Re-rendered between the lookup and the check: look again on the next poll.
                return null;
            }
        }
    }
}
