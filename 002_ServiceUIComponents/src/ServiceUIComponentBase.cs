using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.WebUtilities;
using ServiceUI.Models;
using ServiceUI.Models.Order;
using System.Linq;
using ServiceUI.Services.GUI;
using ServiceUI.Services.GUI.Abstractions;
using ServiceUI.Services.i18n.Abstractions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.Navigation.Abstractions;
using ServiceUI.Services;
using System.IO;
using Draveza.Configurator;

namespace ServiceUI.Components
{
    /// <summary>
    /// Shared base for kiosk pages. It handles step navigation, going back with a guard against
    /// double touches, translated text, and resizing text once after render.
    /// </summary>
    public class ServiceUIComponentBase : ComponentBase
    {
        protected const int TIMEOUT_FOR_ENDPAGE_MIN = 10;
        protected const int DELAY_AT_ENDPAGE_SEC = 15;

        [Inject] protected INavigationHelper NavigationHelper { get; set; }
        [Inject] protected IJSRuntime JSRuntime { get; set; }
        [Inject] protected NavigationManager Navigation { get; set; }
        [Inject] protected II18nService I18n { get; set; }
        [Inject] protected Basket Basket { get; set; }
        [Inject] protected CycleContext Context { get; set; }
        [Inject] protected IGUIService GUIService { get; set; }
        [Inject] protected ILogger<ServiceUIComponentBase> BaseLogger { get; set; }
        [Inject] protected IScopedGuiService ScopedGUIService { get; set; }
        [Inject] protected IOptions<UiConfiguration> UiConfiguration { get; set; }
        [Inject] protected IUiServiceCore WebViewHandler { get; set; }

        protected bool IsBackInProgress { get; set; }

        public bool IsLoading { get => ScopedGUIService.IsLoading; set => ScopedGUIService.IsLoading = value; }

        public void ReinitBasketMail()
        {
            Basket.ReceiptEmail = string.Empty;
        }

        /// <summary>
        /// Static, so one value is shared by every component and every session in the process, not
        /// kept per page.
        /// </summary>
        public static decimal? SavedPrice { get; set; }

        /// <summary>
        /// Static like SavedPrice, so the popup state is shared across all pages and sessions.
        /// </summary>
        public static bool LanguagesPopupIsOpen { get; set; }

        private bool JsImported { get; set; }
        private bool Resized { get; set; }

        protected bool ElectroluxActivated { get; set; }

        protected string GetString(string key)
        {
            return I18n.GetString(key);
        }

        /// <summary>
        /// Only "{0}" is looked for. A string whose placeholders start at "{1}" comes back
        /// unformatted, and text without "{0}" is returned as is even when args are given.
        /// </summary>
        public static string FormatIfContainsPlaceholder(string input, params object[] args)
        {
            if (input.Contains("{0}"))
            {
                return String.Format(input, args);
            }
            return input;
        }

        /// <summary>
        /// Returns false and stays on the page when the helper gives no URI for the step code; a
        /// blank or whitespace URI counts as none.
        /// </summary>
        protected virtual async Task<bool> NavigateToNextStep(string stepCode = "Next")
        {
            var navigated = false;
            var nextURI = await this.NavigationHelper.GetNextStepUri(stepCode);

            if (!string.IsNullOrWhiteSpace(nextURI))
            {
                Navigation.NavigateTo(nextURI);
                navigated = true;
            }
            return navigated;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (!JsImported)
            {
                string relPath = "js/SizeText.js";
                var jsTextSizingModule = await JSRuntime.InvokeAsync<IJSObjectReference>("import", $"./{relPath}");

                JsImported = true;
            }
            // Resizing runs once per component instance and only after the import has completed,
            // while NotifyInit below runs on every render.
            if (!Resized && JsImported)
            {
                await ResizeAdaptableText();

                Resized = true;
            }
            WebViewHandler.NotifyInit();
        }

        protected virtual async Task ResizeAdaptableText()
        {
            await JSRuntime.InvokeVoidAsync("resizeBox");
        }

        protected async Task BackPage()
        {
            await Back();
        }

        /// <summary>
        /// While a back is in progress, another tap is ignored unless the caller bypasses the
        /// guard. The flag is only ever set here, so each instance does at most one guarded back.
        /// </summary>
        protected virtual async Task Back(bool byPassDoubleTouchProtection = false)
        {
            if (byPassDoubleTouchProtection == false)
            {
                if (IsBackInProgress)
                {
                    return;
                }
                IsBackInProgress = true;
            }

            if (Context != null)
            {
                // Lowers the count by one per back, floored at zero (1 becomes 0, 0 stays 0), so
                // BackPreviousPage does not unwind more entries than remain.
                Context.NbRefresh = Math.Max(0, Context.NbRefresh - 1);
            }

            await JSRuntime.InvokeVoidAsync("goBack");
        }

        protected virtual async Task BackPreviousPage(bool byPassDoubleTouchProtection = false)
        {
            if (byPassDoubleTouchProtection == false)
            {
                if (IsBackInProgress)
                {
                    return;
                }
                IsBackInProgress = true;
            }
            int nbToGoBack = 0;
            if (Context != null)
            {
                // Reset to zero so later counting starts afresh. With NbRefresh at 2 the browser
                // goes back 3 entries.
                nbToGoBack = Context.NbRefresh;
                Context.NbRefresh = 0;
            }

            await JSRuntime.InvokeVoidAsync("goBackMultiple", nbToGoBack + 1);// + 1 because back the "/refresh" page and then the previous one
        }

        /// <summary>
        /// The caller name, line and file are filled in from the call site. The log line is skipped
        /// only when the caller name is blank.
        /// </summary>
        protected virtual void GoToUnavailable([CallerMemberName] string caller = "", [CallerLineNumber] int sourceLineNumber = 0, [CallerFilePath] string file = "")
        {
            if (!string.IsNullOrWhiteSpace(caller))
            {
                BaseLogger.LogInformation($"Going to unavaiable from {caller} (line {sourceLineNumber} from file {file})");
            }
            Navigation.NavigateTo("/unavailable");
        }

        public string GetTranslatedStringOrDefault(string id, string defaultStr)
        {
            string translatedText = GetString(id);
            // A null or empty translation falls back to defaultStr.
            if (!string.IsNullOrEmpty(translatedText))
            {
                return translatedText;
            }
            return defaultStr;
        }

        public string GetMarketingPath()
        {
            // Returns an empty string rather than a bare folder path when no image is configured
            // or the configuration is absent.
            if (string.IsNullOrEmpty(UiConfiguration?.Value?.MarketingPageImage))
            {
                return string.Empty;
            }
            // Non-Unix hosts read from the E: drive. The configured file name is appended to the
            // fixed folder on either platform.
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return Path.Combine("E:/draveza/configuration/services/ui/images/newDesign/Marketing", UiConfiguration.Value.MarketingPageImage);
            }
            else
            {
                return Path.Combine("/draveza/configuration/services/ui/images/newDesign/Marketing", UiConfiguration.Value.MarketingPageImage);
            }
        }
    }
}
