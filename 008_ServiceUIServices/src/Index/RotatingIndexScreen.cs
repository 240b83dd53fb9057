/*
 * Cycles a UI through a list of index views on a timer. The constructor builds the list once,
 * either from the configured DisplayATLOrder names filtered by per-view display flags, or from a
 * fixed default order gated by the same flags. If the result is empty, it falls back to ShortCycle
 * alone. A System.Threading.Timer then calls GetCurrentView on each tick and assigns the result to
 * CurrentView, starting immediately. StopTimer and StartTimer pause and resume the rotation
 * without touching the position in the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using draveza.model.configuration.ui;
using Microsoft.Extensions.Options;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.Tools;

namespace ServiceUI.Services.Index
{
    public class RotatingIndexScreen : NotifyPropertyChangedBase, IRotatingIndexScreen
    {
        private const string FOLDER_PATH_UNIX_MARKETING = "/draveza/configuration/services/ui/images/newDesign/Marketing";

        private const string FOLDER_PATH_MARKETING = "E:/draveza/configuration/services/ui/images/newDesign/Marketing";

        private IndexView _currentView;

        /// <summary>
        /// Position of the next view to show. GetCurrentView advances it, and StopTimer and
        /// StartTimer leave it alone, so a restart continues the sequence instead of starting over.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// Multiplies CarouselDelay into the milliseconds that Timer takes; a delay of 5 gives a
        /// 5000 ms period.
        /// </summary>
        private const int timeFactor = 1000;

        /// <summary>
        /// Kept so that StartTimer can compute the period again when it restarts the timer.
        /// </summary>
        private readonly IOptions<SystemSettings> _systemSettings;
        
        /// <summary>
        ///     Timer
        /// </summary>
        private readonly System.Threading.Timer _timer;

        private readonly UiConfiguration _uiConfiguration;

        /// <summary>
        /// Assigned only in the constructor, so the rotation is fixed for the life of the instance.
        /// </summary>
        private IReadOnlyList<IndexView> ListView { get; init; }

        public IndexView CurrentView
        {
            get => _currentView;
            // The timer callback writes through this setter, so it runs on a thread-pool thread
            // rather than the caller's.
            set => SetValue(ref _currentView, value);
        }

        /// <summary>
        /// Builds the rotation list, then starts the timer with a due time of 0, so the first view
        /// is set right away and again every CarouselDelay * 1000 ms; a CarouselDelay of 0 makes
        /// the callback run only once.
        /// </summary>
        public RotatingIndexScreen(IOptions<UiConfiguration> configuration, IOptions<SystemSettings> systemSettings)
        {
            _uiConfiguration = configuration.Value;
            _systemSettings = systemSettings;

            var list = new List<IndexView>();

            if (_uiConfiguration.DisplayATLOrder != null && _uiConfiguration.DisplayATLOrder.Any()) // Depends on a configuration. Can be provided or not
            {
                // Names must match IndexView members as Enum.TryParse reads them, which is
                // case-sensitive. Names that fail to parse are dropped, repeated names are kept
                // and shown repeatedly, and the configured order is preserved. For example,
                // ["Marketing", "Hotline", "Foo"] with DisplayHotline false yields just
                // [Marketing], if its image file exists.
                ListView = _uiConfiguration.DisplayATLOrder.Select((name) => (
                    Enum.TryParse(name, out IndexView view) ? (IndexView?)view : null
                )).Where((v) => v.HasValue).Select((v) => v.Value).Where
                ((view) =>
                {
                    // Views without a flag of their own, ShortCycle included, fall to the default
                    // arm and always stay in the list.
                    return view switch
                    {
                        IndexView.Hotline => _uiConfiguration.DisplayHotline,
                        IndexView.SmsNotif => _uiConfiguration.DisplaySmsNotif,
                        IndexView.EcoLabel => _uiConfiguration.DisplayIndexLyeEcolo,
                        IndexView.Notice_PriceIncreaser or IndexView.Hotline_UK or IndexView.Gift_Voucher => _uiConfiguration.DisplayUKATLPages,
                        IndexView.Prices_IR or IndexView.Hotline_IR or IndexView.Next_Level_Dryers_IR => _uiConfiguration.DisplayIRATLPages,
                        IndexView.Marketing => (_uiConfiguration.DisplayMarketingPage && string.IsNullOrWhiteSpace(_uiConfiguration.MarketingPageImage) == false &&
                                                File.Exists(Environment.OSVersion.Platform == PlatformID.Unix
                                                    ? Path.Combine(FOLDER_PATH_UNIX_MARKETING, _uiConfiguration.MarketingPageImage)
                                                    : Path.Combine(FOLDER_PATH_MARKETING, _uiConfiguration.MarketingPageImage))),
                        IndexView.Teldazo => _uiConfiguration.DisplayTeldazoPage,
                        _ => true
                    };
                }).ToList();
            }
            else // do the default behavior
            {
                // Without an explicit order, ShortCycle is always added, so this list is never
                // empty.
                if (_uiConfiguration.DisplayHotline) list.Add(IndexView.Hotline);
                list.Add(IndexView.ShortCycle);
                if (_uiConfiguration.DisplaySmsNotif) list.Add(IndexView.SmsNotif);
                if (_uiConfiguration.DisplayIndexLyeEcolo) list.Add(IndexView.EcoLabel);
                // The UK and IR flags each add three views in a fixed order. With only
                // DisplayHotline and DisplayTeldazoPage set, the list is [Hotline, ShortCycle,
                // Teldazo].
                if (_uiConfiguration.DisplayUKATLPages) list.Add(IndexView.Notice_PriceIncreaser);

                if (_uiConfiguration.DisplayUKATLPages) list.Add(IndexView.Hotline_UK);
                if (_uiConfiguration.DisplayUKATLPages) list.Add(IndexView.Gift_Voucher);

                if (_uiConfiguration.DisplayIRATLPages) list.Add(IndexView.Prices_IR);
                if (_uiConfiguration.DisplayIRATLPages) list.Add(IndexView.Hotline_IR);
                if (_uiConfiguration.DisplayIRATLPages) list.Add(IndexView.Next_Level_Dryers_IR);

                // The marketing image is checked only once, at construction, so a file added later
                // is not picked up by this instance.
                if (_uiConfiguration.DisplayMarketingPage && string.IsNullOrWhiteSpace(_uiConfiguration.MarketingPageImage) == false)
                {
                    // Check that file exist in right directory
                    switch (Environment.OSVersion.Platform)
                    {
                        case PlatformID.Unix:
                            if (File.Exists(Path.Combine(FOLDER_PATH_UNIX_MARKETING, _uiConfiguration.MarketingPageImage)))
                            {
                                list.Add(IndexView.Marketing);
                            }

                            break;
                        default:
                            if (File.Exists(Path.Combine(FOLDER_PATH_MARKETING, _uiConfiguration.MarketingPageImage)))
                            {
                                list.Add(IndexView.Marketing);
                            }

                            break;
                    }
                }

                if (_uiConfiguration.DisplayTeldazoPage) list.Add(IndexView.Teldazo);

                ListView = list;
            }

            // A configured order that filters down to nothing shows ShortCycle, as the default does.
            if (ListView.Count == 0) ListView = new List<IndexView> { IndexView.ShortCycle };

            // We create the timer to change view automatically
            _timer = new System.Threading.Timer(x => { this.CurrentView = GetCurrentView(); }, null, 0, _systemSettings.Value.CarouselDelay * timeFactor);
        }

        /// <summary>
        /// Returns the view at currentIndex and then advances. The index is wrapped before reading,
        /// so after the last view it sits at Count until the next tick resets it to 0. This runs on
        /// the timer callback; the constructor never leaves the list empty.
        /// </summary>
        private IndexView GetCurrentView()
        {
            if (ListView.Count > 0)
            {
                if (currentIndex >= ListView.Count)
                {
                    currentIndex = 0;
                }

                var currentView = ListView[currentIndex];
                currentIndex++;
                return currentView;
            }
            else
            {
                throw new ApplicationException("The list of index screens is empty");
            }
        }

        public void StopTimer()
        {
            // An infinite due time and period suspend callbacks; currentIndex and CurrentView keep
            // their values.
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void StartTimer()
        {
            // Restarts with a due time of 0, so the next view in the sequence appears at once
            // rather than after a full delay.
            _timer.Change(0, _systemSettings.Value.CarouselDelay * timeFactor);
        }
    }
}
