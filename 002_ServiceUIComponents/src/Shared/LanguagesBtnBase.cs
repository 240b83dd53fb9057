using draveza.model.configuration.ui;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Services.GUI;
using ServiceUI.Services.i18n.Abstractions;
using ServiceUI.Services.Tools;
using System.Globalization;

namespace ServiceUI.Components.Shared
{
    /// <summary>
    /// Language button. It receives the culture to show as selected and a callback that the parent
    /// runs on click.
    /// </summary>
    public class LanguagesBtnBase : ServiceUIComponentBase
    {
        /// <summary>
        /// Plain backing field. The setter adds no logic, such as rerendering.
        /// </summary>
        private CultureInfo _selectedLang;
        [Parameter]
        public CultureInfo SelectedLang { get => _selectedLang; set => _selectedLang = value; }
        [Parameter]
        public EventCallback OnclickFunc { get; set; }
    }
}
