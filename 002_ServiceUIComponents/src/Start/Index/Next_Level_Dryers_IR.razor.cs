using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Irish dryer promotion panel: one fixed image plus the touch prompt. Its only input is
    /// TouchScreenText, which is forwarded as given.
    /// </summary>
    public class Next_Level_Dryers_IR : ComponentBase
    {
        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "next-level-dryers-ir-content");
            builder.AddAttribute(2, "b-8h70h0hvfp");

            // The scope attribute is repeated inside the markup string, so the scoped styles apply
            // to the wrapper and the image.
            builder.AddMarkupContent(3, "<div b-8h70h0hvfp><img class=\"next-level-dryers-ir-atl-image\" src=\"images/newDesign/next-level-dryers-ir.jpg\" b-8h70h0hvfp></div>\n\n\t");

            builder.OpenComponent<TouchScreenToContinue>(4);
            builder.AddAttribute(5, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
