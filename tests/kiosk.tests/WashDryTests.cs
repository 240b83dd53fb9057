using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace kiosk.tests
{
    /// <summary>
    /// The wash and dry flows from the home page to the choice of payment: the price shown there
    /// is the one of the programs file in force (peak or off-peak by peak-hours.json).
    /// </summary>
    [Collection("kiosk")]
    public class WashDryTests
    {
        [Fact]
        public void OneClickWashGoesToThePaymentChoiceWithItsPrice()
        {
            // Programs reads its files under kiosk.Root, so the kiosk is set up before the
            // expected price is looked up.
            using var kiosk = new Kiosk();
            using var browser = StartWash();
            // The peak or off-peak file is chosen at this call, so the expected price is the one
            // in force when the test starts. It is the first one-click program of machine 3; First
            // throws if there is none.
            var program = Programs(kiosk, "3").First(p => p.GetProperty("OneClick").GetBoolean());

            browser.ClickText(".one-click-prg", "n°3");
            browser.WaitForPath("/washgetnotification");
            // Ignorer skips the phone number, so the flow goes straight on to the payment choice.
            browser.ClickText(".draveza-btn", "Ignorer");

            browser.WaitForPath("/choosepaymentmean");
            Assert.Equal(FullPrice(program), ShownPrice(browser));
        }

        [Fact]
        public void FullWashWithAnAddOnAndAPhoneNumberGoesToThePaymentChoiceWithItsPrice()
        {
            using var kiosk = new Kiosk();
            using var browser = StartWash();
            // The program must match the path clicked below: 60 degrees, with Prewash as its only
            // add-on.
            var program = Programs(kiosk, "4").First(p => p.GetProperty("Temperature").GetString() == "60"
                && p.GetProperty("AddOns").EnumerateArray().Select(a => a.EnumerateObject().Single().Name).SequenceEqual(new[] { "Prewash" }));

            browser.ClickText(".draveza-btn", "Plus d'options");
            browser.WaitForPath("/washchooseweight");
            browser.ClickText(".choix", "n°4");
            browser.WaitForPath("/washchoosetemperature");
            browser.ClickText(".wash-choose-temp-button", "60");
            browser.WaitForPath("/washchooseaddon");
            browser.Click("#addon-prewash");
            // Waits for the price shown to include the add-on before validating, so the expected
            // sum is checked on this page as well as on the next.
            browser.Wait(_ => ShownPrice(browser) == FullPrice(program));
            browser.ClickText(".draveza-btn", "Valider");
            browser.WaitForPath("/washgetnotification");
            browser.ClickText(".draveza-btn", "OK");
            Type(browser, "0612345678");
            Assert.Contains("+33", browser.Find("#selected-code").Text);
            browser.Screenshot("phone-number");
            browser.ClickText(".draveza-btn", "Valider");

            browser.WaitForPath("/choosepaymentmean");
            Assert.Equal(FullPrice(program), ShownPrice(browser));
        }

        [Fact]
        public void InvalidPhoneNumberShowsItsMessageAndStays()
        {
            using var kiosk = new Kiosk();
            using var browser = StartWash();
            browser.ClickText(".one-click-prg", "n°1");
            browser.WaitForPath("/washgetnotification");
            browser.ClickText(".draveza-btn", "OK");

            Type(browser, "123");
            browser.ClickText(".draveza-btn", "Valider");

            browser.WaitForText("Numéro de téléphone invalide");
            browser.Find(".phone-number-input-border-rectangle.invalid");
            Assert.Equal("/washgetnotification", new Uri(browser.Driver.Url).AbsolutePath);
        }

        [Fact]
        public void DryGoesToThePaymentChoiceWithThePriceOfItsDuration()
        {
            using var kiosk = new Kiosk();
            using var browser = new Browser();
            browser.Open();
            browser.Click(".index-content");
            browser.Click(".main-service.dry");
            var medium = Programs(kiosk, "6").First(p => p.GetProperty("Temperature").GetString() == "medium");
            // For a dryer the price is the value of the add-on named after the duration clicked
            // ("30" for "30 MIN"). Unlike FullPrice, the program's Price is not added.
            var price = medium.GetProperty("AddOns").EnumerateArray().Select(a => a.EnumerateObject().Single())
                .Single(a => a.Name == "30").Value.GetDecimal();

            browser.WaitForPath("/drychoosemachine");
            browser.ClickText(".machine", "N°6");
            browser.WaitForPath("/drychoosetemperature");
            browser.ClickText(".choix-temp", "Moyenne");
            browser.WaitForPath("/drychooseduration");
            browser.ClickText(".choix", "30 MIN");

            browser.WaitForPath("/choosepaymentmean");
            Assert.Equal(price, ShownPrice(browser));
        }

        [Fact]
        public void BackButtonReturnsThroughEveryWashStep()
        {
            using var kiosk = new Kiosk();
            using var browser = StartWash();
            browser.ClickText(".draveza-btn", "Plus d'options");
            browser.ClickText(".choix", "n°3");
            browser.ClickText(".wash-choose-temp-button", "40");
            browser.Click("#addon-softener");
            browser.ClickText(".draveza-btn", "Valider");
            browser.WaitForPath("/washgetnotification");

            // Each back press goes exactly one step up the path taken, from the notification page
            // back to the main service choice.
            foreach (var page in new[] { "/washchooseaddon", "/washchoosetemperature", "/washchooseweight", "/washoneclick", "/choosemainservice" })
            {
                browser.Click("#btnBack");
                browser.WaitForPath(page);
            }
        }

        private static Browser StartWash()
        {
            var browser = new Browser();
            browser.Open();
            browser.Click(".index-content");
            browser.Click(".main-service.wash");
            browser.WaitForPath("/washoneclick");
            return browser;
        }

        private static void Type(Browser browser, string digits)
        {
            // Keys are pressed one at a time. Before the next key, the field must show the digits
            // typed so far, e.g. "061" after three presses, so no press is lost or reordered.
            for (var i = 0; i < digits.Length; i++)
            {
                browser.ClickText(".virtual-keyboard-button", digits[i].ToString());
                var typed = digits[..(i + 1)];
                browser.Wait(_ => browser.Find(".phone-number-input-border-rectangle:not(.margin-0)").Text == typed);
            }
        }

        /// <summary>
        /// The price the step indicator shows, e.g. "5.50 €".
        /// </summary>
        private static decimal ShownPrice(Browser browser)
        {
            var text = browser.Find("#step-indicator-price").Text;
            // Takes the first number in the text, with a dot or a comma for decimals: "5,50 €"
            // gives 5.50. The invariant culture keeps the result the same on any machine's
            // culture.
            return decimal.Parse(Regex.Match(text, @"\d+([.,]\d+)?").Value.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Base price plus every add-on: Price 4.0 with [{ "Softener": 0.5 }] gives 4.5. Each
        /// add-on object must hold exactly one property, or Single throws.
        /// </summary>
        private static decimal FullPrice(JsonElement program) => program.GetProperty("Price").GetDecimal()
            + program.GetProperty("AddOns").EnumerateArray().Sum(a => a.EnumerateObject().Single().Value.GetDecimal());

        /// <summary>
        /// The programs of a machine in the file in force now: peak when the time of day is within
        /// one of today's peak hours.
        /// </summary>
        private static JsonElement[] Programs(Kiosk kiosk, string machineId)
        {
            var folder = Path.Combine(kiosk.Root, "static", "configuration");
            // Read once, so the day and the time of day come from the same instant.
            var now = DateTime.Now;
            using var hours = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "peak-hours.json")));
            // Keys are English day names, as DayOfWeek.ToString gives them. Both ends of a range
            // match. A range whose Start is after its End matches no time.
            var peak = hours.RootElement.GetProperty(now.DayOfWeek.ToString()).GetProperty("PeakHours").EnumerateArray()
                .Any(h => TimeSpan.Parse(h.GetProperty("Start").GetString()) <= now.TimeOfDay && now.TimeOfDay <= TimeSpan.Parse(h.GetProperty("End").GetString()));
            // Not disposed, since the elements returned below still read from this document.
            var programs = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, peak ? "programs-peak.json" : "programs-offpeak.json")));
            // Exactly one machine must have the id, or Single throws.
            return programs.RootElement.GetProperty("Machines").EnumerateArray()
                .Single(m => m.GetProperty("Id").GetString() == machineId)
                .GetProperty("Programs").EnumerateArray().ToArray();
        }
    }
}
