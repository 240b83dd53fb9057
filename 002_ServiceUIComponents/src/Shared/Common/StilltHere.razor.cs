using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Inactivity warning laid over the page. A tap anywhere on the page resets the timer, which
    /// the layout handles.
    /// </summary>
    public class StilltHere : ComponentBase
    {
        [Parameter] public string TouchScreenText { get; set; }
        [Parameter] public string Title { get; set; }
        /// <summary>
        /// A null Title or Description draws an empty div, not an error.
        /// </summary>
        [Parameter] public string Description { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // This element has no click handler of its own.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", "still-there");
            __builder.AddAttribute(2, "class", "still-there");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "still-there-box");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "still-there-title");
            __builder.AddContent(7, Title);
            __builder.CloseElement();
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "still-there-desc");
            __builder.AddContent(10, Description);
            __builder.CloseElement();
            // TouchScreenText is passed through unchanged; this component adds no text of its own
            // and leaves the reset to the layout.
            __builder.OpenComponent<ServiceUI.Components.Shared.Common.Template.TouchScreenToContinue>(11);
            __builder.AddAttribute(12, "TouchScreenText", TouchScreenText);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
