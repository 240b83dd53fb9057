using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Services;
using ServiceUI.Services.Configuration.UiConfiguration;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// Terms page with the same header, language and focus handling as HeavyDutyAlertBase. Its
    /// Dispose has no repeat guard; removing a handler that is not subscribed does nothing.
    /// </summary>
    public class TermsAndConditionsBase : ServiceUIComponentBase, IDisposable
    {
        [Inject]
        private ILogger<TermsAndConditionsBase> Logger { get; set; }

        [Inject]
        public IOptions<UiConfiguration> UiCOnfiguration { get; set; }

        protected bool DisplayLanguages { get; set; }

        protected ElementReference MainPage { get; set; }

        /// <summary>
        /// Resets the shared ScopedGUIService flags this page changed, since that service outlives
        /// the page.
        /// </summary>
        public void Dispose()
        {
            ScopedGUIService.PropertyChanged -= OnScopedGuiPropertyChanged;
            ScopedGUIService.DisplayLanguesBtn = false;
            ScopedGUIService.HideBackButton = false;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                try
                {
                    IsLoading = true;
                    ScopedGUIService.HideBackButton = true;
                    await InvokeAsync(StateHasChanged);
                    Logger.LogInformation("Begin Terms And Conditions");

                    // Unsubscribe first so a repeated run leaves exactly one handler.
                    ScopedGUIService.PropertyChanged -= OnScopedGuiPropertyChanged;
                    ScopedGUIService.PropertyChanged += OnScopedGuiPropertyChanged;
                    ScopedGUIService.DisplayLanguesBtn = !UiCOnfiguration.Value.DisplayMyRevApp;
                }
                finally
                {
                    IsLoading = false;
                    await InvokeAsync(StateHasChanged);
                }
            }

            // Runs on every render after loading. The _isFocusing flag prevents overlapping
            // FocusAsync calls.
            if (IsLoading == false)
            {
                if (!(MainPage.Context is null))
                {
                    if (!_isFocusing)
                    {
                        _isFocusing = true;
                        try
                        {
                            await MainPage.FocusAsync();
                        }
                        catch (Exception ex)
                        {
                            Logger.LogDebug(ex, "Error on Focus on MainPage ");
                        }

                        _isFocusing = false;
                    }
                }
            }
        }

        private bool _isFocusing = false;

        /// <summary>
        /// async void handler, so exceptions are caught and logged here. Only a language change
        /// triggers a re-render.
        /// </summary>
        private async void OnScopedGuiPropertyChanged(object origin, PropertyChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.PropertyName))
                {
                    if (e.PropertyName.Equals(nameof(ScopedGUIService.SelectedLanguage)))
                    {
                        await InvokeAsync(StateHasChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in OnScopedGuiPropertyChanged ");
            }
        }

        protected async Task EndSelectLanguage()
        {
            DisplayLanguages = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The heavy-duty alert wins when several pages are enabled. HeavyDutyAlertBase then picks
        /// between NextTeldazo and Next, so the Teldazo step still follows.
        /// </summary>
        protected async Task GoToNextPage()
        {
            if (UiCOnfiguration.Value.DisplayHeavyDutyPages)
            {
                await NavigateToNextStep("HeavyDutyAlert");
            }
            else if (UiCOnfiguration.Value.DisplayTeldazoPage)
            {
                await NavigateToNextStep("NextTeldazo");
            }
            else
            {
                await NavigateToNextStep("Next");
            }
        }

    }
}
