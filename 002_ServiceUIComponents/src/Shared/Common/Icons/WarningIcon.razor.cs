using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common.Icons
{
    /// <summary>
    /// A warning triangle.
    /// </summary>
    public class WarningIcon : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Drawn in currentColor, so CSS sets its colour; the two rects are the bar and dot
            // inside the triangle.
            __builder.AddMarkupContent(0, "<svg class=\"warning-icon-svg\" viewBox=\"0 0 64 64\"><path d=\"M32 4 L62 58 L2 58 Z\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"4\" stroke-linejoin=\"round\"></path><rect x=\"30\" y=\"22\" width=\"4\" height=\"20\" fill=\"currentColor\"></rect><rect x=\"30\" y=\"46\" width=\"4\" height=\"4\" fill=\"currentColor\"></rect></svg>");
        }
    }
}
