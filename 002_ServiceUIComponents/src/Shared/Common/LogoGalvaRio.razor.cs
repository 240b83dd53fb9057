using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// The GalvaRio brand logo.
    /// </summary>
    public class LogoGalvaRio : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Static markup; its look comes from the logo and logo-galvario CSS classes.
            __builder.AddMarkupContent(0, "<div class=\"logo logo-galvario\"><span>GalvaRio</span></div>");
        }
    }
}
