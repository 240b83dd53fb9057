using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Gift-voucher screen with a fixed image and a touch-to-continue prompt whose text comes from
    /// TouchScreenText. It has no route, so another component must render it.
    /// </summary>
    public class Gift_Voucher_UK : ComponentBase
    {
        [Parameter] public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "gift-voucher-uk-content");
            builder.AddMarkupContent(2, "<div class=\"gift-voucher-uk-items-image\"><img class=\"gift-voucher-uk-atl-image\" src=\"images/newDesign/GIFT_VOUCHER.png\"></div>\n\n\t");
            builder.OpenComponent<ServiceUI.Components.Shared.Common.Template.TouchScreenToContinue>(3);
            builder.AddAttribute(4, "TouchScreenText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(TouchScreenText));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
