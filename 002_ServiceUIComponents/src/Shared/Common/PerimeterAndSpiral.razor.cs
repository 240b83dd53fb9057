using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Decorative page frame: a border round the page and the white spiral artwork.
    /// </summary>
    public class PerimeterAndSpiral : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "perimeter-and-spiral");
            __builder.AddMarkupContent(2, "<div class=\"perimeter\"></div>\n    ");
            __builder.AddMarkupContent(3, "<img class=\"spiral\" src=\"images/newDesign/service-unavailable/SPIRALE_BLANC.png\" alt=\"\">");
            __builder.CloseElement();
        }
    }
}
