using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Price notice panel: one fixed image plus the touch prompt. New prices mean replacing the
    /// image file, since no price text is rendered.
    /// </summary>
    public class Notice_PriceIncrease : ComponentBase
    {
        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "notice-price-increase-content");
            builder.AddAttribute(2, "b-711kqotyhq");

            // Both the wrapper and the img carry the scope attribute, so their scoped classes take
            // effect.
            builder.AddMarkupContent(3, "<div class=\"notice-price-increase-items-image\" b-711kqotyhq><img class=\"notice-price-increase-atl-image\" src=\"images/newDesign/notice_priceIncrease.jpg\" b-711kqotyhq></div>\n\n\t");

            builder.OpenComponent<TouchScreenToContinue>(4);
            builder.AddAttribute(5, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
