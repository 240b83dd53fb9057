using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using SeleniumExtras.WaitHelpers;

namespace ServiceUI_interface_tests
{
    /// <summary>
    /// Набор инструментов для поиска элемента/взаимодействия с ним
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Clicks once. If the element went stale between the wait and the click, it is looked up
        /// again and clicked once more; a second stale error is not caught. Each lookup has its own
        /// 10-second wait, so a retry can take about 20 seconds.
        /// </summary>
        public static void WaitAndClickOnElement(ChromeDriver driver, ElementType elementType, string value)
        {
            
            IWebElement webElement = WaitOnElementClickable(driver, elementType, value);
            // webElement is null only for an ElementType that the switch below does not handle. In
            // that case nothing is clicked and no error is raised.
            try {if (webElement != null) webElement.Click(); }
            catch (StaleElementReferenceException) { webElement = WaitOnElementClickable(driver, elementType, value); if (webElement != null) webElement.Click(); }
        }

        public static IWebElement WaitOnElementClickable (ChromeDriver driver, ElementType elementType, string value)
        {
            IWebElement webElement = null;
            switch (elementType)
            {
                case ElementType.Id:
                    // Until throws WebDriverTimeoutException after 10 seconds instead of returning
                    // null.
                    webElement = new WebDriverWait(driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementToBeClickable(By.Id(value)));                    
                    break;

                case ElementType.Class:
                    webElement = new WebDriverWait(driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementToBeClickable(By.ClassName(value)));
                    break;

                case ElementType.XPath:
                    webElement = new WebDriverWait(driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementToBeClickable(By.XPath(value)));
                    break;
            }
            return webElement;
        }

        /// <summary>
        /// Visible does not mean enabled or clickable, so clicks go through WaitOnElementClickable
        /// instead.
        /// </summary>
        public static IWebElement WaitOnElementVisible(ChromeDriver driver, ElementType elementType, string value)
        {
            IWebElement webElement = null;
            switch (elementType)
            {
                case ElementType.Id:
                    webElement = new WebDriverWait(driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementIsVisible(By.Id(value)));                    
                    break;

                case ElementType.Class:
                    webElement = new WebDriverWait(driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementIsVisible(By.ClassName(value)));
                    break;

                case ElementType.XPath:
                    webElement = new WebDriverWait(driver, TimeSpan.FromSeconds(10)).Until(ExpectedConditions.ElementIsVisible(By.XPath(value)));
                    break;
            }
            return webElement;
        }
    }
}
