using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common.Icons
{
    /// <summary>
    /// A coin.
    /// </summary>
    public class CoinIcon : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Strokes use currentColor, so the coin takes the text colour CSS gives its container.
            __builder.AddMarkupContent(0, "<svg class=\"coin-icon-svg\" viewBox=\"0 0 64 64\"><circle cx=\"32\" cy=\"32\" r=\"28\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"4\"></circle><circle cx=\"32\" cy=\"32\" r=\"18\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"3\"></circle></svg>");
        }
    }
}
