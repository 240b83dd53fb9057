using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Short cycle panel: a fixed picture, then the title and duration in one span, then the touch
    /// prompt.
    /// </summary>
    public class ShortCycle : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string Time { get; set; }

        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "index-short-cycle-content");
            builder.AddAttribute(2, "b-9xgyhntlr4");

            builder.AddMarkupContent(3, "<div class=\"index-short-cycle-items-image\" b-9xgyhntlr4><img class=\"index-short-cycle-atl-image\" src=\"images/newDesign/COUPLE_PARKING_CADDIE.png\" b-9xgyhntlr4></div>\n\n\t");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "index-short-cycle-items-titre");
            builder.AddAttribute(6, "b-9xgyhntlr4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "index-short-cycle-text");
            builder.AddAttribute(9, "b-9xgyhntlr4");

            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "b-9xgyhntlr4");
            // Title and Time share one span, separated by a line break. Both are added as text, so
            // neither is parsed as markup.
            builder.AddContent(12, Title);
            builder.AddMarkupContent(13, "<br b-9xgyhntlr4>");
            builder.AddContent(14, Time);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(15, "\n\n\t");

            // The prompt uses its own sequence numbers after the text block, so it keeps its
            // identity between renders.
            builder.OpenComponent<TouchScreenToContinue>(16);
            builder.AddAttribute(17, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
