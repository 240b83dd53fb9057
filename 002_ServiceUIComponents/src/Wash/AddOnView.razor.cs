using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Wash
{
    /// <summary>
    /// One add-on card: its title, description and price. Selected is the CSS class of a chosen
    /// add-on, or empty; the click is handled by the wrapping div of the page.
    /// </summary>
    public class AddOnView : ComponentBase
    {
        [Parameter] public string Title { get; set; }
        [Parameter] public string Description { get; set; }
        [Parameter] public string Selected { get; set; }
        [Parameter] public string Name { get; set; }
        [Parameter] public string Price { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", "addon-" + Name?.ToLowerInvariant());
            __builder.AddAttribute(2, "class", $"addOn-component addOn-component-{Name?.ToLowerInvariant()} {Selected}".Trim());
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "addOn-component-title");
            __builder.AddContent(5, Title);
            __builder.CloseElement();
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "addOn-component-desc");
            __builder.AddContent(8, Description);
            __builder.CloseElement();
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "addOn-component-price");
            __builder.AddContent(11, Price);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
