using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Round button showing the selected language's code; a click calls OnclickFunc, which opens
    /// or closes the languages popup.
    /// </summary>
    public class LanguagesBtn : ServiceUI.Components.Shared.LanguagesBtnBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", "languages-btn");
            __builder.AddAttribute(2, "class", "languages-btn");
            __builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnclickFunc.InvokeAsync()));
            // Keeps the click from reaching handlers on parent elements, so only OnclickFunc
            // reacts to it.
            __builder.AddEventStopPropagationAttribute(4, "onclick", true);
            __builder.OpenElement(5, "span");
            // With no language selected the span stays empty; a code shows in upper case, e.g.
            // "fr" as "FR".
            __builder.AddContent(6, SelectedLang?.TwoLetterISOLanguageName.ToUpperInvariant());
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
