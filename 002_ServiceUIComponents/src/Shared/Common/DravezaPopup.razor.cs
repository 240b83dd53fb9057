using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Modal popup: a backdrop over the page and a centred box holding ChildContent, sized by the
    /// CSS variables --popup-height and --popup-padding.
    /// </summary>
    public class DravezaPopup : DravezaPopupBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "draveza-popup-backdrop");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "draveza-popup");
            __builder.AddContent(4, ChildContent);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
