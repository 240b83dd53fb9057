using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using draveza.service.client.lifeCycleManager;
using draveza.service.client.ui;
using Draveza.Protos.CustomTypes;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace kiosk.tests
{
    /// <summary>
    /// The home page and what surrounds the flow: optional pages, unavailable page, sleep mode,
    /// inactivity, languages, customer service, fidelity screen, back button.
    /// </summary>
    [Collection("kiosk")]
    public class StartTests
    {
        [Fact]
        public async Task HomePageRotatesItsPanelsThenATouchOpensTheChoice()
        {
            // A short carousel delay lets the panel change within a normal wait.
            using var kiosk = new Kiosk(new Dictionary<string, string> { ["SystemSettings__CarouselDelay"] = "2" });
            using var browser = new Browser();
            browser.Open();

            var first = browser.Find(".index-content").Text;
            // Polls until the panel text differs from the first one read, which shows that the
            // panels rotate.
            browser.Wait(d => browser.Find(".index-content").Text != first);
            browser.Screenshot("home");

            // The page tells the kiosk it is shown, so its UI service says it is available.
            var ui = new UIClient();
            ui.Connect("127.0.0.1", 6000);
            // This runs after the page has rotated, so by then the page has told the kiosk it is
            // shown.
            Assert.True(await ui.IsAvailable());
            await using var lifeCycle = new LifeCycleManagerClient(NullLogger<LifeCycleManagerClient>.Instance);
            lifeCycle.Connect("127.0.0.1", 6000);
            Assert.True(await lifeCycle.IsAvailable());
            // ServiceStatus is read only after IsAvailable has returned true on the same client.
            Assert.Equal(EServiceStatus.Ready, lifeCycle.ServiceStatus);

            browser.Click(".index-content");
            browser.WaitForPath("/choosemainservice");
            browser.WaitForText("Que souhaitez-vous faire ?");
            browser.Screenshot("choosemainservice");
        }

        [Fact]
        public void HomePageShowsTheShortCycleWhenTheConfiguredOrderShowsNothing()
        {
            // The only screen of the order is switched off.
            using var kiosk = new Kiosk(new Dictionary<string, string> { ["UiConfiguration__DisplayATLOrder__0"] = "Hotline", ["UiConfiguration__DisplayHotline"] = "false" });
            using var browser = new Browser();
            browser.Open();
            // Find fails if the short-cycle panel never appears, which asserts the fallback
            // content.
            browser.Find(".index-short-cycle-content");
            browser.Click(".index-content");
            browser.WaitForPath("/choosemainservice");
        }

        [Fact]
        public void TermsHeavyDutyAndTeldazoPagesComeFirstWhenConfigured()
        {
            // With all three flags on, a touch passes through three pages in a fixed order before
            // the service choice, each with its own button class and label.
            using var kiosk = new Kiosk(new Dictionary<string, string>
            {
                ["UiConfiguration__DisplayUKATLPages"] = "true",
                ["UiConfiguration__DisplayHeavyDutyPages"] = "true",
                ["UiConfiguration__DisplayTeldazoPage"] = "true"
            });
            using var browser = new Browser();
            browser.Open();

            browser.Click(".index-content");
            browser.WaitForPath("/termsAndConditions");
            browser.WaitForText("conditions générales");
            browser.Screenshot("terms");
            browser.ClickText(".draveza-btn", "Continuer");
            browser.WaitForPath("/heavydutyalert");
            browser.WaitForText("Linge très sale");
            browser.Screenshot("heavydutyalert");
            browser.ClickText(".btn-radius-dark-blue", "Continuer");
            browser.WaitForPath("/teldazo");
            browser.Screenshot("teldazo");
            browser.ClickText(".draveza-btn", "Passer");
            browser.WaitForPath("/choosemainservice");
        }

        [Fact]
        public void UnavailablePaymentShowsTheUnavailablePage()
        {
            // With the payment simulator unavailable, the kiosk leaves home for /unavailable
            // without any touch.
            using var kiosk = new Kiosk(new Dictionary<string, string> { ["Simulator__Payment__IsAvailable"] = "false" });
            using var browser = new Browser();
            browser.Open();

            browser.WaitForPath("/unavailable");
            browser.WaitForText("Service momentanément indisponible");
            browser.WaitForText("0 800 000 000");
            browser.Screenshot("unavailable");
        }

        [Fact]
        public void UnavailablePageGoesBackHomeOnceEverythingAnswers()
        {
            using var kiosk = new Kiosk();
            using var browser = new Browser();
            // Opened directly on /unavailable with all services available; within 40 units the
            // page finds everything answering and returns home.
            browser.Open("/unavailable");

            browser.WaitForPath("/", 40);
            browser.Find(".index-content");
        }

        [Fact]
        public void SleepModeStartsAndEndsAtTheConfiguredHours()
        {
            var now = DateTime.Now;
            var end = now.AddMinutes(1);
            // DayOfWeek counts from Sunday = 0, while the configuration index starts on Monday.
            // Monday (1) maps to 0 and Sunday (0) maps to 6.
            var today = (int)now.DayOfWeek == 0 ? 6 : (int)now.DayOfWeek - 1;
            // The window opens one minute ago and closes one minute from now, so the kiosk is
            // asleep as soon as it starts.
            using var kiosk = new Kiosk(new Dictionary<string, string>
            {
                [$"UiConfiguration__SleepModeConfiguration__SleepModeDays__{today}__Enabled"] = "true",
                [$"UiConfiguration__SleepModeConfiguration__SleepModeDays__{today}__StartHour"] = now.AddMinutes(-1).Hour.ToString(),
                [$"UiConfiguration__SleepModeConfiguration__SleepModeDays__{today}__StartMinute"] = now.AddMinutes(-1).Minute.ToString(),
                [$"UiConfiguration__SleepModeConfiguration__SleepModeDays__{today}__EndHour"] = end.Hour.ToString(),
                [$"UiConfiguration__SleepModeConfiguration__SleepModeDays__{today}__EndMinute"] = end.Minute.ToString()
            });
            using var browser = new Browser();
            browser.Open();

            browser.WaitForPath("/sleepmode");
            browser.WaitForText("La laverie est fermée");
            // The sleep page shows the reopening time, e.g. "14:05".
            browser.WaitForText(end.ToString("HH:mm"));
            browser.Screenshot("sleepmode");
            // The long wait covers the rest of the window, after which the kiosk wakes and goes
            // home.
            browser.WaitForPath("/", 150);
        }

        [Fact]
        public void InactivityWarnsThenGoesBackHome()
        {
            // A short step timeout makes the "still there" warning appear within a few units.
            // Because nothing is clicked after it, the kiosk returns to "/".
            using var kiosk = new Kiosk(new Dictionary<string, string> { ["SystemSettings__StepTimeout"] = "4" });
            using var browser = new Browser();
            browser.Open();
            browser.Click(".index-content");
            browser.WaitForPath("/choosemainservice");

            browser.WaitForText("Êtes-vous toujours là ?");
            browser.Screenshot("still-there");
            browser.WaitForPath("/");
        }

        [Fact]
        public void LanguagesPopupChangesTheTexts()
        {
            using var kiosk = new Kiosk();
            using var browser = new Browser();
            browser.Open();
            browser.Click(".index-content");
            browser.WaitForText("Que souhaitez-vous faire ?");

            browser.Click("#languages-btn");
            browser.WaitForText("Choisissez votre langue");
            browser.Screenshot("languages");
            browser.ClickText(".lang span", "English");
            browser.WaitForText("What would you like to do?");
            // The language button's label changes with the chosen language.
            Assert.Contains("EN", browser.Find("#languages-btn").Text);
        }

        [Fact]
        public void CustomerServiceButtonShowsTheHotline()
        {
            using var kiosk = new Kiosk();
            using var browser = new Browser();
            browser.Open();
            browser.Click(".index-content");
            browser.WaitForPath("/choosemainservice");

            browser.Click("#CustomerServiceBtn");
            browser.Find(".customerServicePopup");
            browser.WaitForText("Service client");
            browser.WaitForText("0 800 000 000");
            browser.Screenshot("customer-service");
            // The popup's own customer-service button closes it.
            browser.Click(".customerServicePopup #CustomerServiceBtn");
            // FindElements returns an empty list instead of throwing, so a count of zero means the
            // popup is gone.
            browser.Wait(d => d.FindElements(OpenQA.Selenium.By.CssSelector(".customerServicePopup")).Count == 0);
        }

        [Fact]
        public void FidelityScreenComesFirstWhenConfigured()
        {
            // This setting puts a fidelity-card screen between the touch and the service choice,
            // skipped with "Passer".
            using var kiosk = new Kiosk(new Dictionary<string, string> { ["UiConfiguration__DisplayMyRevApp"] = "true" });
            using var browser = new Browser();
            browser.Open();
            browser.Click(".index-content");

            browser.WaitForText("Créez votre carte de fidélité");
            browser.Screenshot("fidelity");
            browser.ClickText(".draveza-btn", "Passer");
            browser.WaitForText("Que souhaitez-vous faire ?");
        }
    }
}
