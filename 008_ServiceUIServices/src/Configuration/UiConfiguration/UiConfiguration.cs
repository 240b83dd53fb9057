using System.Collections.Generic;
using ServiceUI.Services.Configuration.SleepMode;

namespace ServiceUI.Services.Configuration.UiConfiguration
{
    /// <summary>
    /// The kiosk's screen options, bound from the "UiConfiguration" section.
    /// </summary>
    public class UiConfiguration
    {
        /// <summary>
        /// Names of IndexView members: the home panels shown, in this order.
        /// </summary>
        public List<string> DisplayATLOrder { get; set; }
        public bool DisplayHotline { get; set; }
        public string HotlineNumber { get; set; }
        public bool DisplaySmsNotif { get; set; }
        /// <summary>
        /// Minutes before the end of the cycle at which the SMS is sent.
        /// </summary>
        public int? NotificationDelay { get; set; }
        public bool DisplayIndexLyeEcolo { get; set; }
        public bool DisplayUKATLPages { get; set; }
        public bool DisplayIRATLPages { get; set; }
        public bool DisplayMarketingPage { get; set; }
        public string MarketingPageImage { get; set; }
        public bool DisplayTeldazoPage { get; set; }
        public bool DisplayOptin { get; set; }
        public bool DisplayGames { get; set; }
        public bool DisplayHeavyDutyPages { get; set; }
        public bool DisplayMyRevApp { get; set; }
        public bool DisplayBadgetMyRevApp { get; set; }
        public bool DisplayPrintTicket { get; set; }
        public bool DisplayPromoCode { get; set; }
        public bool DisplayUKContact { get; set; }
        public bool DisplayCreaseRemoval { get; set; }
        public bool ShowLogoGalvaRio { get; set; }
        public bool CleaningCycle { get; set; }
        public bool TechnicianCycle { get; set; }
        public CountryOptions Country { get; set; }
        public SleepModeConfiguration SleepModeConfiguration { get; set; }
    }
}
