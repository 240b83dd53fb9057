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
    /// Page shown before the Teldazo or Next step. On first render it changes shared header flags
    /// on ScopedGUIService, and Dispose puts some of them back.
    /// </summary>
    public class HeavyDutyAlertBase : ServiceUIComponentBase, IDisposable
    {
        [Inject]
        private ILogger<HeavyDutyAlertBase> Logger { get; set; }

        [Inject]
        public IOptions<UiConfiguration> UiCOnfiguration { get; set; }

        protected bool DisplayLanguages { get; set; }

        protected ElementReference MainPage { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        /// <summary>
        /// ScopedGUIService outlives this page, so the flags it changed are reset here. _disposed
        /// makes a second call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ScopedGUIService.PropertyChanged -= OnScopedGuiPropertyChanged;
                ScopedGUIService.DisplayLanguesBtn = false;
                ScopedGUIService.HideBackButton = false;
                ScopedGUIService.IsApplyPadding = true;
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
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
                    ScopedGUIService.DisplayCustomerServiceBtn = true;
                    ScopedGUIService.ShowLogoGalvaRio = false;
                    ScopedGUIService.IsApplyPadding = false;
                    await InvokeAsync(StateHasChanged);
                    // Removing the handler before adding it keeps a single subscription if this
                    // block runs again on the same instance. Otherwise each language change would
                    // re-render once per subscription.
                    ScopedGUIService.PropertyChanged -= OnScopedGuiPropertyChanged;
                    ScopedGUIService.PropertyChanged += OnScopedGuiPropertyChanged;
                    // The language button is offered only when DisplayMyRevApp is off.
                    ScopedGUIService.DisplayLanguesBtn = !UiCOnfiguration.Value.DisplayMyRevApp;
                }
                finally
                {
                    IsLoading = false;
                    await InvokeAsync(StateHasChanged);
                }
            }

            // This runs after every render once loading is done, not only the first.
            // MainPage.Context stays null until the element is attached. _isFocusing stops a later
            // render from starting a second FocusAsync while one is still awaited.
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
                            // A failed focus is only logged at debug level so the page stays
                            // usable.
                            Logger.LogDebug(ex, "Error on Focus on MainPage ");
                        }

                        _isFocusing = false;
                    }
                }
            }
        }

        /// <summary>
        /// As an async void event handler it has no caller to receive exceptions, so all of them
        /// are caught here. Only SelectedLanguage changes re-render, so the text follows the chosen
        /// language.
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

        private bool _isFocusing = false;

        protected async Task EndSelectLanguageAsync()
        {
            DisplayLanguages = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The Teldazo step comes next when enabled, otherwise the plain Next step.
        /// </summary>
        protected async Task GoToNextPageAsync()
        {
            if (UiCOnfiguration.Value.DisplayTeldazoPage)
            {
                await NavigateToNextStep("NextTeldazo");
            }
            else
            {
                await NavigateToNextStep("Next");
            }
        }

        private bool _disposed;
    }
}
