using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace ServiceUI.Components.Start.Index
{
    public class TeldazoBase : ServiceUIComponentBase, IDisposable
    {
        private bool _disposed = false;
        [Parameter] public string TouchScreenText { get; set; } = "";
        /// <summary>
        /// async void lets this fit the click callback. The click returns before navigation
        /// finishes, and callers cannot await it.
        /// </summary>
        public async void NextStep()
        {
            await NavigateToNextStep("Next");
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        /// <summary>
        /// Restores the shared layout flags this page changed. _disposed makes repeated calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    ScopedGUIService.DisplayLanguesBtn = false;
                    ScopedGUIService.DisplayCustomerServiceBtn = false;
                    ScopedGUIService.ShowLogoWashMe = false;
                    ScopedGUIService.HideBackButton = false;
                    ScopedGUIService.IsApplyPadding = true;
                }
                this._disposed = true;
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            // Runs only after the first render, so the layout flags change once the page is on
            // screen.
            if (firstRender)
            {
                try
                {
                    IsLoading = true;
                    ScopedGUIService.HideBackButton = true;
                    ScopedGUIService.DisplayCustomerServiceBtn = true;
                    ScopedGUIService.ShowLogoWashMe = true;
                    ScopedGUIService.IsApplyPadding = false;
                    await InvokeAsync(StateHasChanged);

                }

                finally
                {
                    // Cleared in finally so the loader cannot stay up if the first refresh throws.
                    IsLoading = false;
                    await InvokeAsync(StateHasChanged);
                }
            }
        }

    }
}
