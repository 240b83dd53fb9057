using draveza.model.configuration.ui;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Options;
using ServiceUI.Services.i18n.Abstractions;
using System;

namespace ServiceUI.Components
{
    /// <summary>
    /// Root layout. It only offers text lookup and keeps a LocationChanged subscription for the
    /// component's lifetime.
    /// </summary>
    public class MainLayoutBase : LayoutComponentBase, IDisposable
    {
        [Inject]
        protected NavigationManager Navigation { get; set; }

        [Inject]
        protected IOptions<SystemSettings> SettingsOpts { get; set; }

        [Inject]
        private II18nService i18n { get; set; }

        /// <summary>
        /// Get a UI text from code
        /// </summary>
        /// <param name="key">Example Text_Ok</param>
        protected string GetString(string key)
        {
            // The key is a text code such as Text_Ok.
            return i18n.GetString(key);
        }
 
        protected override void OnInitialized()
        {
            // Removed in Dispose so NavigationManager holds no reference to a disposed layout.
            Navigation.LocationChanged += Navigation_LocationChanged;
        }

        private void Navigation_LocationChanged(object sender, LocationChangedEventArgs e)
        {
        }

        public void Dispose()
        {
            try
            {
                // Any exception while unsubscribing is swallowed, so Dispose never throws.
                Navigation.LocationChanged -= Navigation_LocationChanged;
            }
            catch { /* just to unsubscribe */ }
        }
    }
}
