using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// The WashMe logo.
    /// </summary>
    public class LogoWashMe : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Static markup styled by the logo and logo-washme CSS classes.
            __builder.AddMarkupContent(0, "<div class=\"logo logo-washme\"><span>WashMe</span></div>");
        }
    }
}
