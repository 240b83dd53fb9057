using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Full-page busy spinner, shown in place of a page while it loads.
    /// </summary>
    public class Loader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "loader");
            __builder.AddMarkupContent(2, "<div class=\"loader-spinner\"></div>");
            __builder.CloseElement();
        }
    }
}
