/*
 * Base layout for the step pages of a Blazor UI, combining an inactivity timeout, a language
 * picker, a self-closing customer-service popup and back navigation. On initialization it
 * subscribes to navigation changes, the shared timer service and the scoped GUI service, and after
 * each render it decides whether the step timer runs and whether money-inserted events are
 * listened to. A timer elapse is handled in two stages: the first shows a warning and restarts the
 * timer, the second runs the back callback, clears promotion data and returns to the root page.
 * Dispose removes the event handlers and stops both timers.
 */
using draveza.model.configuration.ui;
using draveza.model.Payment;
using draveza.service.client;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using ServiceUI.Models;
using ServiceUI.Models.Order;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.GUI;
using ServiceUI.Services.i18n.Abstractions;
using ServiceUI.Services.Navigation.Abstractions;
using ServiceUI.Services.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// Implements IDisposable so Blazor calls Dispose when the layout leaves the render tree, which
    /// is where the event handlers attached here are removed.
    /// </summary>
    public class StepLayoutBase : LayoutComponentBase, IDisposable
    {
        [Inject]
        protected ITimerService TimerService { get; set; }
        [Inject]
        protected INavigationHelper NavigationHelper { get; set; }
        [Inject]
        protected NavigationManager Navigation { get; set; }
        [Inject]
        protected IOptions<SystemSettings> SettingsOptions { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private ILogger<StepLayoutBase> Logger { get; set; }
        [Inject]
        private IPaymentClient PaymentClient { get; set; }

        [Inject]
        protected IScopedGuiService ScopedGUIService { get; set; }

        [Inject]
        private II18nService I18nService { get; set; }

        [Inject]
        protected IOptions<UiConfiguration> UiCOnfiguration { get; set; }

        [Inject]
        protected Basket Basket { get; set; }

        [Inject]
        protected CycleContext Context { get; set; }

        private static readonly object obj = new object();
        private bool _customerServicePopupOn = false;
        private System.Threading.Timer timerCustomerService;
        /// <summary>
        /// Marks the timeout as being in its second stage: false means the next elapse only warns,
        /// true means the next elapse abandons the cycle.
        /// </summary>
        protected bool showTimeoutWarning;
        private bool _disposed;

        /// <summary>
        /// Blocks repeated Back clicks. It is cleared only by a location change or by the first
        /// render.
        /// </summary>
        protected bool IsBackInProgress { get; set; } = false;

        protected Func<Task> OnBack { get; set; }

        public bool CustomerServicePopupOn
        {
            get => _customerServicePopupOn;
            set
            {
                _customerServicePopupOn = value;
                // A popup opened again gets a new timer, so the earlier one is disposed first.
                timerCustomerService?.Dispose();
                timerCustomerService = null;
                if (value)
                {
                    // Due time and period are both 30000 ms, so the callback first runs 30 seconds
                    // after the popup opens. Setting the property to false there disposes this
                    // timer.
                    timerCustomerService = new System.Threading.Timer(ClosePopupCustomerService, null, 30000, 30000);
                }
            }
        }
        /// <summary>
        /// Runs on a timer thread, so the re-render goes through InvokeAsync to reach the
        /// renderer's dispatcher.
        /// </summary>
        private async void ClosePopupCustomerService(object state)
        {
            CustomerServicePopupOn = false;
            await InvokeAsync(StateHasChanged);
        }

        protected bool DisplayLanguages => ScopedGUIService.DisplayLanguesBtn;

        protected bool DisplayCustomerService => ScopedGUIService.DisplayCustomerServiceBtn;

        protected string GetString(string key)
        {
            return I18nService.GetString(key);
        }

        /// <summary>
        /// Whether the back button is hidden
        /// </summary>
        protected bool HideBackButton => ScopedGUIService.HideBackButton || Navigation.Uri.EndsWith("unavailable") || Navigation.Uri.EndsWith("end") || Navigation.Uri.EndsWith('/');

        /// <summary>
        /// Each handler is removed before it is added, so a second call leaves at most one copy
        /// attached from this instance.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            Navigation.LocationChanged -= Navigation_LocationChanged;
            Navigation.LocationChanged += Navigation_LocationChanged;

            TimerService.OnTimerElapsed -= StepTimerElapsed;
            TimerService.OnTimerElapsed += StepTimerElapsed;

            ScopedGUIService.PropertyChanged -= OnScopedGuiPropertyChanged;
            ScopedGUIService.PropertyChanged += OnScopedGuiPropertyChanged;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                // The list is held by the scoped GUI service, so it is rebuilt from scratch here
                // rather than appended to.
                ScopedGUIService.AvailableLanguages.Clear();
                Dictionary<string, bool> done = new Dictionary<string, bool>();
                foreach (string culture in I18nService.SupportedLanguages)
                {
                    try
                    {
                        var lang = culture;
                        // Keeps only the part before the first underscore, e.g. "fr_FR" gives
                        // "fr".
                        string[] cult = culture.Split("_");
                        if (cult.Length > 0)
                        {
                            lang = cult[0];
                        }
                        if (!string.IsNullOrEmpty(lang))
                        {
                            // The done set removes duplicates, so "en_US" and "en_GB" yield a
                            // single "en" entry.
                            if (!done.ContainsKey(lang))
                            {
                                done.Add(lang, true);
                                // An unknown culture name makes the constructor throw; the empty
                                // catch below then skips just that entry and the loop goes on.
                                CultureInfo cl = new CultureInfo(lang);
                                var cli = ScopedGUIService.AvailableLanguages.FirstOrDefault(c => c.MatchesWith(cl));
                                if (cli == null)
                                {
                                    ScopedGUIService.AvailableLanguages.Add(cl);
                                }
                                // The current service language is compared with the shortened
                                // name, so a Language of "fr" selects the culture built from
                                // "fr_FR".
                                if (I18nService.Language.Equals(lang))
                                {
                                    ScopedGUIService.SelectedLanguage = cl;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Reached when no supported language matched the current service language, or
                // every entry failed.
                if (ScopedGUIService.SelectedLanguage == null)
                {
                    SetDefaultLanguage();
                }
                Logger.LogDebug("Selected Culture : {Lang}", ScopedGUIService.SelectedLanguage);


              

                // The first render happens before the language list is filled, so a second render
                // is requested to show it.
                IsBackInProgress = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// When language buttons is clicked show the language popup
        /// </summary>
        protected void ShowOrHideLanguagesPopup()
        {
            // LanguagesPopupIsOpen is a static member of ServiceUIComponentBase, so this toggle
            // does not belong to one layout instance.
            ServiceUIComponentBase.LanguagesPopupIsOpen = !ServiceUIComponentBase.LanguagesPopupIsOpen;
            Logger.LogDebug((ServiceUIComponentBase.LanguagesPopupIsOpen ? "Opening" : "Closing") + " the language choice popup ");
        }


        private void CreateTimer()
        {
            if (IsTimerEnabled())
            {
                TimerService.CreateOrResetTimer();
            }
        }

        /// <summary>
        /// Handler for the shared timer. The first elapse restarts the timer and raises the
        /// warning; the next elapse, if the warning was not cleared in between, abandons the cycle.
        /// </summary>
        private async void StepTimerElapsed()
        {
            try
            {
                if (!showTimeoutWarning)
                {
                    Logger.LogInformation("First step timeout timer elapsed, ask user if always here");

                    ResetTimer();
                    showTimeoutWarning = true;
                    InvokeAsync(StateHasChanged);
                }
                else
                {
                    Logger.LogInformation("Second step timeout timer elapsed, going to ATL");
                    // The timer is disposed before the back callback runs, so no further elapse
                    // arrives while the cycle is being reset.
                    TimerService?.Dispose();
                    // The callback's result is ignored here; the page returns to root in any case.
                    await InvokeOnBack();
                    // Promotion data is cleared in the basket and, when present, in the current
                    // transaction, so the next cycle starts without it.
                    Basket.PromotionValue = null;
                    Basket.PromoCode = null;
                    if (Context?.CurrentTransaction != null)
                    {
                        Context.CurrentTransaction.PromotionCode = null;
                        Context.CurrentTransaction.PromotionAmount = null;
                    }
                    showTimeoutWarning = false;
                    Navigation.NavigateTo("/", forceLoad: false);
                }


            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unable to goto step timeout timer elapsed");
                // Any failure while abandoning the cycle sends the user to the unavailable page
                // instead.
                Navigation.NavigateTo("/unavailable", forceLoad: false);
            }
        }


        /// <summary>
        /// Any navigation counts as user activity: it restarts the timer and re-enables Back.
        /// </summary>
        private void Navigation_LocationChanged(object sender, LocationChangedEventArgs e)
        {
            IsBackInProgress = false;
            ResetTimer();
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Called by the UI when the user acts; if the warning is showing, it is hidden and the
        /// timeout returns to its first stage.
        /// </summary>
        protected async Task ResetTimeout()
        {
            if (showTimeoutWarning)
            {
                Logger.LogInformation("User confirm still here");
                showTimeoutWarning = false;
                Logger.LogInformation("Start first step timer");
                ResetTimer();
                await InvokeAsync(StateHasChanged);
            }
            else
            {
                ResetTimer();
            }
        }

        private void ResetTimer()
        {
            TimerService.CreateOrResetTimer();
        }

        /// <summary>
        /// A false result from InvokeOnBack means the custom callback took care of it, so the
        /// browser is not sent back. The "goBack" JavaScript function must be defined by the
        /// hosting page.
        /// </summary>
        protected async Task Back()
        {
            if (IsBackInProgress)
            {
                Logger.LogInformation("Back protection");
                return;
            }
            IsBackInProgress = true;
            Logger.LogInformation("BACK requested");
            var result = await InvokeOnBack();
            if (result)
            {
                ScopedGUIService.IsLoading = true;
                Logger.LogInformation("Click on Back button");
                await JSRuntime.InvokeVoidAsync("goBack").AsTask();
            }  

            
        }
        private bool IsTimerEnabled()
        {
            return ScopedGUIService.IsTimeoutEnabled && !Navigation.Uri.Contains("/end") && !Navigation.Uri.EndsWith("unavailable") && !Navigation.Uri.Contains("/optin") && !Navigation.Uri.Contains("/sleepmode") && !Navigation.Uri.EndsWith('/');
        }

        /// <summary>
        /// Runs after every render, so CreateOrResetTimer is called on each render of an enabled
        /// page and the timer is disposed on an excluded one.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if (IsTimerEnabled())
            {
                CreateTimer();
            }
            else
            {
                TimerService?.Dispose();
            }

            if (PaymentClient != null)
            {
                // Detaching before a conditional attach keeps at most one subscription, and only
                // while the URL contains "/payment".
                PaymentClient.OnMoneyInsertedEvent -= PaymentClient_OnMoneyInsertedEvent;
                if (Navigation.Uri.Contains("/payment"))
                {
                    PaymentClient.OnMoneyInsertedEvent += PaymentClient_OnMoneyInsertedEvent;
                }
            }
        }


        private void PaymentClient_OnMoneyInsertedEvent(EPaymentType paymentType, string deviceId, decimal amount)
        {
            try
            {
                // Only coin, bill and credit-card insertions count as activity; they hide the
                // warning and restart the timer.
                if (paymentType == EPaymentType.Coin || paymentType == EPaymentType.Bill || paymentType == EPaymentType.CreditCard)
                {
                    if (showTimeoutWarning)
                    {
                        showTimeoutWarning = false;
                        InvokeAsync(StateHasChanged);
                    }
                    ResetTimer();

                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unable to reset timer after money has been inserted ");
            }
        }

        /// <summary>
        /// Standard dispose pattern; _disposed makes any later call a no-op, and it is set even
        /// when the cleanup below throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    try
                    {
                        TimerService.OnTimerElapsed -= StepTimerElapsed;
                        Navigation.LocationChanged -= Navigation_LocationChanged;

                        TimerService?.Dispose();
                        ManualResetEvent waitHandle = new ManualResetEvent(false);
                        TimeSpan waitTimeout = TimeSpan.FromMilliseconds(500);
                        // Timer.Dispose(WaitHandle) returns false when the timer is already
                        // disposed and otherwise signals the handle once pending callbacks finish;
                        // the wait is bounded to 500 ms. The handle is closed when there is no
                        // timer, when Dispose returns false or when the signal arrives in time.
                        if (timerCustomerService == null || !timerCustomerService.Dispose(waitHandle) || waitHandle.WaitOne((int)waitTimeout.TotalMilliseconds))
                        {
                            waitHandle.Close();
                        }
                        timerCustomerService = null;
                        PaymentClient.OnMoneyInsertedEvent -= PaymentClient_OnMoneyInsertedEvent;
                    }
                    catch
                    {
                    }
                }
                _disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Property names that affect the layout's visible state only trigger a re-render and
        /// return.
        /// </summary>
        private async void OnScopedGuiPropertyChanged(object origin, PropertyChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.PropertyName))
                {
                    if (e.PropertyName.Equals("HideBackButton") || e.PropertyName.Equals("IsLoading")
               || e.PropertyName.Equals("DisplayLanguesBtn") || e.PropertyName.Equals("IsPaying") || e.PropertyName.Equals("DisplayCustomerServiceBtn"))
                    {

                        await InvokeAsync(StateHasChanged);
                        return;
                    }


                    // A change of IsTimeoutEnabled starts or stops the shared timer to match the
                    // new value.
                    if (e.PropertyName.Equals("IsTimeoutEnabled"))
                    {
                        // The timer is started or stopped only when the running state and the
                        // IsTimeoutEnabled flag disagree.
                        var mustStart = !TimerService.IsTimerRunning() && ScopedGUIService.IsTimeoutEnabled;
                        var mustStop = TimerService.IsTimerRunning() && !ScopedGUIService.IsTimeoutEnabled;
                        if (mustStart)
                        {
                            ResetTimer();
                        }
                        if (mustStop)
                        {
                            TimerService.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in OnScopedGuiPropertyChanged ");
            }
        }

        /// <summary>
        /// Execute the method
        /// </summary>
        private async Task<bool> InvokeOnBack()
        {
            // Navigation defaults to true: with no callback, a callback returning a null task, or
            // a callback that throws, the caller still navigates.
            bool mustNavigate = true;
            if (NavigationHelper.OnBack != null)
            {
                try
                {
                    mustNavigate = await (NavigationHelper.OnBack.Invoke() ?? Task.FromResult<bool>(true));
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Exception when invoking 'OnBack' custom func");
                }
            }
            return mustNavigate;
        }

        protected void ShowCustomerServicePopupOn()
        {
            CustomerServicePopupOn = true;
        }
        /// <summary>
        /// When choosing a language
        /// </summary>
        protected async Task ChooseLanguage(CultureInfo culture)
        {
            try
            {
                // Setting SelectedLanguage on the scoped GUI service is the step that applies the
                // choice; the popup is then closed.
                ScopedGUIService.SelectedLanguage = culture;
                await EndSelectLanguage();
                Logger.LogInformation($"Language for cycle = {I18nService.Language}");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, $"Unable to select language {culture}");
                // If the selection or the popup closing throws, the language falls back to the
                // default rule.
                SetDefaultLanguage();
            }
        }

        private void SetDefaultLanguage()
        {
            var defaultCulture = CultureInfo.CurrentCulture;
            var matching = ScopedGUIService.AvailableLanguages.FirstOrDefault(c => c.MatchesWith(defaultCulture));
            // Uses the current culture when it matches an available language or when none are
            // available; otherwise the first available one. E.g. current "fr-FR" with available
            // [en, de] selects en.
            var culture = matching != null || ScopedGUIService.AvailableLanguages.Count == 0 ? defaultCulture : ScopedGUIService.AvailableLanguages.First();
            ScopedGUIService.SelectedLanguage = culture;
        }

        /// <summary>
        /// When choosing a language end
        /// </summary>
        protected async Task EndSelectLanguage()
        {
            // Clears the same static flag that ShowOrHideLanguagesPopup toggles, then re-renders
            // so the popup disappears.
            ServiceUIComponentBase.LanguagesPopupIsOpen = false;
            await InvokeAsync(StateHasChanged);
        }

    }
}
