/*
 * Walks the kiosk's screens in a browser for each payment case, then checks what the simulators
 * wrote. Each test starts a fresh kiosk through StartKiosk, which clears the payment log and
 * statistics file first, so anything read afterwards comes from this run only. A navigation helper
 * brings the browser to the payment-mean choice, the test pays, and FinishAtTheEndPage waits
 * through the opt-in and end pages until the kiosk returns home. The test then compares the
 * payment log lines and the last transaction's JSON with the price read from the screen, and
 * OneClickPrices recomputes the expected washer price from the configuration files.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Xunit;

namespace kiosk.tests
{
    /// <summary>
    /// Payment means, the payment page and its popups, opt-in and end page, on the simulators: the
    /// payment simulator writes each session step to /draveza/simulator/payment.txt and the
    /// statistics simulator the last transaction to /draveza/simulator/statistics/stats.json.
    /// </summary>
    [Collection("kiosk")]
    public class PaymentTests
    {
        /// <summary>
        /// Both paths are absolute and shared by every test in the "kiosk" collection; xUnit runs a
        /// collection's tests one after another, so these files are never written by two tests at
        /// once.
        /// </summary>
        private const string PaymentLog = "/draveza/simulator/payment.txt";
        private const string Stats = "/draveza/simulator/statistics/stats.json";

        private static Kiosk StartKiosk(Dictionary<string, string> settings = null)
        {
            // File.Delete does not throw for a missing file but does throw when its directory is
            // missing. Creating the statistics folder, which also creates its parent holding the
            // payment log, lets both deletes succeed on a clean machine.
            Directory.CreateDirectory(Path.GetDirectoryName(Stats));
            // The log is later compared line for line with Assert.Equal, so lines left by an
            // earlier test would break the match.
            File.Delete(PaymentLog);
            File.Delete(Stats);
            return new Kiosk(settings);
        }

        /// <summary>
        /// Dryer 5, high temperature, 20 minutes: 1.90 off-peak, 2.00 at peak hours.
        /// </summary>
        private static void ChooseDryCycle(Browser browser)
        {
            browser.Open();
            browser.Click(".index-content");
            browser.Click(".main-service.dry");
            browser.WaitForPath("/drychoosemachine");
            browser.ClickText(".btn-whiteBlue", "N°5");
            browser.WaitForPath("/drychoosetemperature");
            browser.ClickText(".choix-temp", "Haute");
            browser.WaitForPath("/drychooseduration");
            // Returns without waiting for the next page, because that page depends on
            // configuration: with a single payment mean the kiosk skips the choice, so each caller
            // waits for the path it expects.
            browser.ClickText(".btn-whiteBlue", "20 MIN");
        }

        /// <summary>
        /// The first one-click program of washer 1 (40°C), without SMS, up to the payment means.
        /// </summary>
        internal static void ChooseOneClickWash(Browser browser)
        {
            browser.Open();
            browser.Click(".index-content");
            browser.Click(".main-service.wash");
            browser.WaitForPath("/washoneclick");
            browser.ClickText(".one-click-prg", "Machine n°1");
            browser.WaitForPath("/washgetnotification");
            // Skipping the SMS notification makes the next page the payment-mean choice. Waiting
            // for it means the price indicator can be read as soon as the method returns.
            browser.ClickText(".draveza-btn", "Ignorer");
            browser.WaitForPath("/choosepaymentmean");
        }

        /// <summary>
        /// Reads the statistics file as one JSON object and returns its root. It throws if the file
        /// is absent, so callers use it only after FinishAtTheEndPage, once the kiosk has gone back
        /// home.
        /// </summary>
        private static JsonElement LastTransaction() => JsonDocument.Parse(File.ReadAllText(Stats)).RootElement;

        private static void FinishAtTheEndPage(Browser browser, string machine)
        {
            // Payment completes asynchronously after the popup, so the opt-in page gets a longer
            // 30-unit wait than the default.
            browser.WaitForPath("/optin", 30);
            browser.Screenshot("optin");
            browser.ClickText(".draveza-btn", "Suivant");
            browser.WaitForPath("/end");
            browser.WaitForText("Remplissez la machine");
            // The end page must name the machine that was chosen, e.g. "N°5" for the dryer flow.
            browser.WaitForText("N°" + machine);
            browser.Screenshot("end");
            // The kiosk goes back home without a click. Callers read the log and statistics only
            // after this returns.
            browser.WaitForPath("/", 30);
        }

        /// <summary>
        /// The one-click washer programs of machine 1 at 40°C, in the peak and off-peak files.
        /// </summary>
        private static IEnumerable<string> OneClickPrices()
        {
            // Both tariff files are read because the tariff in force depends on when the test
            // runs; the screen price only has to match one of them.
            foreach (var file in new[] { "programs-peak.json", "programs-offpeak.json" })
            {
                var programs = JsonDocument.Parse(File.ReadAllText(Path.Combine(Kiosk.RepoRoot, "draveza-root", "static", "configuration", file))).RootElement;
                foreach (var machine in programs.GetProperty("Machines").EnumerateArray())
                {
                    foreach (var program in machine.GetProperty("Programs").EnumerateArray())
                    {
                        // Filters to programs of the machine whose Id is "1" that are one-click
                        // and at temperature "40".
                        if (machine.GetProperty("Id").GetString() == "1" && program.GetProperty("OneClick").GetBoolean() && program.GetProperty("Temperature").GetString() == "40")
                        {
                            var price = program.GetProperty("Price").GetDecimal();
                            foreach (var addOn in program.GetProperty("AddOns").EnumerateArray())
                            {
                                // Each add-on is an object whose property values are all added to
                                // the base price. For example, a base price of 4.50 with an add-on
                                // {"x": 0.50} yields 5.00.
                                foreach (var value in addOn.EnumerateObject())
                                {
                                    price += value.Value.GetDecimal();
                                }
                            }
                            // Formatted with invariant "0.00" so it compares as text with the
                            // first token of the price on screen, e.g. "5.00".
                            yield return price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }

        [Fact]
        public void PaidWashByCard()
        {
            using var kiosk = StartKiosk(new Dictionary<string, string> { ["Simulator__Payment__AmountSlice"] = "100" });
            using var browser = new Browser();
            ChooseOneClickWash(browser);
            // The indicator text is amount, space, currency, e.g. "5.00 €", so the first token is
            // "5.00".
            var amount = browser.Find("#step-indicator-price").Text.Split(' ')[0];
            Assert.Contains(amount, OneClickPrices());

            browser.ClickText(".payment-mean-btn", "Carte bancaire");
            browser.WaitForPath("/payment");
            // Waits for the payment page's buttons to render before the key press and the click.
            browser.Find(".draveza-btn");
            // The Control key pays nothing on a kiosk set up as a simulator only.
            new OpenQA.Selenium.Interactions.Actions(browser.Driver).SendKeys(OpenQA.Selenium.Keys.Control).Perform();
            browser.ClickText(".draveza-btn", "Payer");
            browser.WaitForText("Insérez ou présentez votre carte");
            browser.Screenshot("payment-card-popup");
            FinishAtTheEndPage(browser, "1");

            // A card payment must leave exactly three lines: a session opened for the displayed
            // amount by card, suspended, then closed. Unlike cash, it logs no refund line.
            Assert.Equal(new[] { $"opened({amount})-CreditCard", "suspended", "closed" }, File.ReadAllLines(PaymentLog));
            var transaction = LastTransaction();
            Assert.Equal("Washer", transaction.GetProperty("Type").GetString());
            // PayedPrice is formatted the same way as amount so the two strings match exactly,
            // e.g. 5.5 becomes "5.50".
            Assert.Equal(amount, transaction.GetProperty("PayedPrice").GetDecimal().ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("CreditCard", transaction.GetProperty("MoneyDetails")[0].GetProperty("MeanOfPayment").GetString());
            // A successful payment is recorded with Status 0, the same value the cash test
            // expects.
            Assert.Equal(0, transaction.GetProperty("Status").GetInt32());
        }

        [Fact]
        public void PaidDryByCash()
        {
            using var kiosk = StartKiosk();
            using var browser = new Browser();
            ChooseDryCycle(browser);
            browser.WaitForPath("/choosepaymentmean");
            // Kept with its currency suffix so it can be compared directly with "1.90 €" or "2.00
            // €" below.
            var price = browser.Find("#step-indicator-price").Text;
            browser.Screenshot("choosepaymentmean");

            // The "Billets" button is chosen, yet the log below records the mean as Coin.
            browser.ClickText(".payment-mean-btn", "Billets");
            browser.WaitForPath("/payment");
            browser.WaitForText("Montant accepté");
            browser.Screenshot("payment-cash");
            browser.ClickText(".draveza-btn", "Payer");
            browser.WaitForText("La machine ne rend pas la monnaie");
            browser.Screenshot("payment-cash-popup");
            FinishAtTheEndPage(browser, "5");

            Assert.Contains(price, new[] { "1.90 €", "2.00 €" });
            var amount = price.Split(' ')[0];
            // Bills start at 5.00, more than is due: only the coins are offered.
            Assert.Equal(new[] { $"opened({amount})-Coin", "suspended", "refund(0.00)", "closed" }, File.ReadAllLines(PaymentLog));
            var transaction = LastTransaction();
            Assert.Equal("Dryer", transaction.GetProperty("Type").GetString());
            // TotalPrice is compared as a decimal because the JSON number may be written without
            // trailing zeros.
            Assert.Equal(decimal.Parse(amount, System.Globalization.CultureInfo.InvariantCulture), transaction.GetProperty("TotalPrice").GetDecimal());
            // Cash can overpay and the popup says no change is given, so only "paid at least the
            // total" holds.
            Assert.True(transaction.GetProperty("PayedPrice").GetDecimal() >= transaction.GetProperty("TotalPrice").GetDecimal());
            Assert.Equal(0, transaction.GetProperty("Status").GetInt32());
            Assert.Equal("Coin", transaction.GetProperty("MoneyDetails")[0].GetProperty("MeanOfPayment").GetString());
        }

        [Fact]
        public void RefusedPaymentThenAnotherMean()
        {
            // With PaymentError set, every session in this test is refused, whether it uses the
            // card or cash.
            using var kiosk = StartKiosk(new Dictionary<string, string> { ["Simulator__Payment__PaymentError"] = "true" });
            using var browser = new Browser();
            ChooseDryCycle(browser);

            browser.WaitForPath("/choosepaymentmean");
            browser.ClickText(".payment-mean-btn", "Carte bancaire");
            browser.WaitForPath("/payment");
            browser.ClickText(".draveza-btn", "Payer");
            browser.WaitForText("Paiement refusé");
            browser.Screenshot("payment-refused");
            browser.ClickText(".payment-refused-control .draveza-btn", "Changer de moyen de paiement");
            browser.WaitForPath("/choosepaymentmean");

            browser.ClickText(".payment-mean-btn", "Billets");
            browser.WaitForPath("/payment");
            browser.ClickText(".draveza-btn", "Payer");
            browser.WaitForText("Paiement refusé");

            // "Réessayer" opens a new session for the same amount with the same mean.
            browser.ClickText(".payment-refused-control .draveza-btn", "Réessayer");
            // Wait polls until the lambda returns non-null; a log shorter than five lines yields
            // null and keeps the wait going. Five lines are expected: card opened and closed, coin
            // opened and closed, and the retry's opening.
            var log = browser.Wait(_ => File.ReadAllLines(PaymentLog) is var lines && lines.Length >= 5 ? lines : null);
            Assert.StartsWith("opened(", log[0]);
            Assert.EndsWith("-CreditCard", log[0]);
            Assert.Equal("closed", log[1]);
            Assert.EndsWith("-Coin", log[2]);
            Assert.Equal("closed", log[3]);
            // The retry's opening line is identical to the second session's, so both the amount
            // and the mean are unchanged.
            Assert.Equal(log[2], log[4]);
        }

        [Fact]
        public void PromoCodeLowersThePriceOnlyWhenValid()
        {
            using var kiosk = StartKiosk();
            using var browser = new Browser();
            ChooseDryCycle(browser);
            browser.WaitForPath("/choosepaymentmean");
            // Parsed with the invariant culture because the screen uses a dot, e.g. "1.90 €"
            // becomes 1.90.
            var price = decimal.Parse(browser.Find("#step-indicator-price").Text.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
            browser.ClickText(".payment-mean-btn", "Carte bancaire");
            browser.WaitForPath("/payment");

            browser.ClickText(".promo-code-content", "code promo");
            browser.Type("NOPE");
            browser.ClickText(".validate-btn .draveza-btn", "OK");
            browser.WaitForText("Code promo invalide");
            browser.Screenshot("promo-code-invalid");

            browser.Type("<<<<PROMO1");
            browser.ClickText(".validate-btn .draveza-btn", "OK");
            // The simulated back office's PROMO1 voucher is worth 1.00.
            var discounted = (price - 1.00m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " €";
            // The total updates after validation, so the test polls instead of reading it once.
            browser.Wait(d => browser.Find(".total").Text.Contains(discounted));
            browser.Screenshot("promo-code-valid");
        }

        [Fact]
        public void EmailReceiptNeedsAValidAddress()
        {
            using var kiosk = StartKiosk(new Dictionary<string, string> { ["Simulator__Payment__AmountSlice"] = "100" });
            using var browser = new Browser();
            ChooseDryCycle(browser);
            browser.WaitForPath("/choosepaymentmean");
            browser.ClickText(".payment-mean-btn", "Carte bancaire");
            browser.WaitForPath("/payment");

            browser.ClickText(".draveza-btn", "Payer avec ticket");
            browser.ClickText(".control", "E-mail");
            browser.Type("BAD");
            browser.ClickText(".validate-btn .draveza-btn", "Valider");
            browser.WaitForText("Adresse e-mail invalide");
            browser.Screenshot("email-invalid");

            // The second input continues the first one's text. The assertions below show the
            // stored address is "BAD" plus "@EXAMPLE.FR", lowercased.
            browser.Type("@EXAMPLE.FR");
            browser.ClickText(".validate-btn .draveza-btn", "Valider");
            // A valid address continues straight into the card popup, with no separate "Payer"
            // click.
            browser.WaitForText("Insérez ou présentez votre carte");
            FinishAtTheEndPage(browser, "5");

            var transaction = LastTransaction();
            Assert.Equal("Email", transaction.GetProperty("ReceiptType").GetString());
            Assert.Equal("bad@example.fr", transaction.GetProperty("ReceiptEmail").GetString());
        }

        [Fact]
        public void SinglePaymentMeanIsTakenByItself()
        {
            // Mean 0 is forced to the card and means 1 and 2 are switched off, so one mean
            // remains.
            using var kiosk = StartKiosk(new Dictionary<string, string>
            {
                ["Simulator__Payment__PaymentTypes__0__Type"] = "CreditCard",
                ["Simulator__Payment__PaymentTypes__1__Active"] = "false",
                ["Simulator__Payment__PaymentTypes__2__Active"] = "false"
            });
            using var browser = new Browser();
            ChooseDryCycle(browser);

            // With one mean, the choice page is skipped: after the duration the kiosk goes
            // straight to /payment, showing the order detail.
            browser.WaitForPath("/payment");
            browser.WaitForText("Détail de la commande");
        }
    }
}
