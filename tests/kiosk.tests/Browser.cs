using System;
using System.IO;
using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;

namespace kiosk.tests
{
    /// <summary>
    /// Headless Chromium (Debian's chromium and chromium-driver) on a portrait kiosk screen.
    /// </summary>
    public sealed class Browser : IDisposable
    {
        public ChromeDriver Driver { get; }

        public Browser()
        {
            var options = new ChromeOptions { BinaryLocation = Environment.GetEnvironmentVariable("CHROME_BIN") ?? "/usr/bin/chromium" };
            options.AddArguments("headless=new", "no-sandbox", "disable-gpu", "disable-dev-shm-usage", "window-size=1080,1920",
                "disable-background-networking", "disable-component-update", "disable-sync", "no-first-run");
            var driverPath = Environment.GetEnvironmentVariable("CHROMEDRIVER_PATH") ?? "/usr/bin/chromedriver";
            var service = ChromeDriverService.CreateDefaultService(Path.GetDirectoryName(driverPath), Path.GetFileName(driverPath));
            service.HideCommandPromptWindow = true;
            Driver = new ChromeDriver(service, options, TimeSpan.FromSeconds(60));
        }

        public void Open(string path = "/")
        {
            Driver.Navigate().GoToUrl(Kiosk.Url + path.TrimStart('/'));
        }

        /// <summary>
        /// Waits until the condition holds, ignoring elements that are not there yet or were
        /// replaced by a new render.
        /// </summary>
        public T Wait<T>(Func<IWebDriver, T> condition, int seconds = 20)
        {
            var wait = new WebDriverWait(Driver, TimeSpan.FromSeconds(seconds));
            wait.IgnoreExceptionTypes(typeof(NoSuchElementException), typeof(StaleElementReferenceException));
            return wait.Until(condition);
        }

        public IWebElement Find(string css, int seconds = 20) => Wait(d => d.FindElements(By.CssSelector(css)).FirstOrDefault(e => e.Displayed), seconds);

        public void Click(string css, int seconds = 20) => Wait(d =>
        {
            var element = d.FindElements(By.CssSelector(css)).FirstOrDefault(e => e.Displayed);
            if (element == null)
            {
                return false;
            }
            element.Click();
            return true;
        }, seconds);

        /// <summary>
        /// Clicks the first visible element of the selector whose text contains the given text.
        /// </summary>
        public void ClickText(string css, string text, int seconds = 20) => Wait(d =>
        {
            var element = d.FindElements(By.CssSelector(css)).FirstOrDefault(e => e.Displayed && e.Text.Contains(text));
            if (element == null)
            {
                return false;
            }
            element.Click();
            return true;
        }, seconds);

        /// <summary>
        /// Types on the page's virtual keyboard, one key per character ('<' is the back key).
        /// </summary>
        public void Type(string keys)
        {
            foreach (var key in keys)
            {
                var label = key == '<' ? "⌫" : key.ToString();
                Wait(d =>
                {
                    var button = d.FindElements(By.CssSelector(".virtual-keyboard-button")).FirstOrDefault(e => e.Displayed && e.Text.Trim() == label);
                    button?.Click();
                    return button != null;
                });
            }
        }

        public void WaitForPath(string path, int seconds = 20) => Wait(d => new Uri(d.Url).AbsolutePath.TrimEnd('/') == path.TrimEnd('/'), seconds);

        public void WaitForText(string text, int seconds = 20) => Wait(d => d.FindElement(By.TagName("body")).Text.Contains(text), seconds);

        public string Text => Driver.FindElement(By.TagName("body")).Text;

        /// <summary>
        /// Saves the screen under TestResults/screens, for a person to look at.
        /// </summary>
        public void Screenshot(string name)
        {
            var folder = Path.Combine(Kiosk.RepoRoot, "TestResults", "screens");
            Directory.CreateDirectory(folder);
            Driver.GetScreenshot().SaveAsFile(Path.Combine(folder, name + ".png"));
        }

        public void Dispose()
        {
            Driver.Quit();
            Driver.Dispose();
        }
    }
}
