using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Irish hotline panel: one fixed image plus the touch prompt. The image path is fixed, so the
    /// only input is TouchScreenText.
    /// </summary>
    public class Hotline_IR : ComponentBase
    {
        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "hotline-ir-content");
            builder.AddAttribute(2, "b-bq1rdfvyf0");

            // The inner elements carry the same scope attribute as the outer div, so the scoped
            // styles reach them.
            builder.AddMarkupContent(3, "<div b-bq1rdfvyf0><img class=\"hotline-ir-atl-image\" src=\"images/newDesign/hotline-ir.jpg\" b-bq1rdfvyf0></div>\n\n\t");

            builder.OpenComponent<TouchScreenToContinue>(4);
            builder.AddAttribute(5, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
