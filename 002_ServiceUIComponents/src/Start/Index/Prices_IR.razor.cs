using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Irish price panel: one fixed image plus the touch prompt. Prices live only in the picture,
    /// so nothing here formats amounts.
    /// </summary>
    public class Prices_IR : ComponentBase
    {
        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "prices-ir-content");
            builder.AddAttribute(2, "b-fkqjml91as");

            // The inner div and img repeat the scope attribute, so the component's isolated styles
            // match them.
            builder.AddMarkupContent(3, "<div b-fkqjml91as><img class=\"prices-ir-atl-image\" src=\"images/newDesign/prices-ir.jpg\" b-fkqjml91as></div>\n\n\t");

            builder.OpenComponent<TouchScreenToContinue>(4);
            builder.AddAttribute(5, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
