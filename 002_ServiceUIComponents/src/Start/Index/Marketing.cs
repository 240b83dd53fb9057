using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Marketing panel: shows Base64Image as an inline picture. There is no touch prompt inside
    /// this component.
    /// </summary>
    public class Marketing : MarketingBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null, empty or whitespace image renders nothing at all, which leaves a blank
            // panel.
            if (string.IsNullOrWhiteSpace(Base64Image))
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "marketing-content");
            builder.AddAttribute(2, "b-9bhon3ltlo");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "b-9bhon3ltlo");

            builder.OpenElement(5, "img");
            builder.AddAttribute(6, "class", "marketing-image");
            // The data URI always declares image/jpeg, whatever bytes Base64Image holds.
            builder.AddAttribute(7, "src", "data:image/jpeg;base64," + Base64Image);
            builder.AddAttribute(8, "b-9bhon3ltlo");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
