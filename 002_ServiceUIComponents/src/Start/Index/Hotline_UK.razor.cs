using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// UK hotline panel: one fixed image plus the touch prompt. Any change to the picture means
    /// replacing the file under images/newDesign.
    /// </summary>
    public class Hotline_UK : ComponentBase
    {
        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "hotline-uk-content");
            builder.AddAttribute(2, "b-79gt6eq4q2");

            // The image wrapper and the img both carry the scope attribute, so the component's
            // scoped CSS can match them.
            builder.AddMarkupContent(3, "<div class=\"hotline-uk-items-image\" b-79gt6eq4q2><img class=\"hotline-uk-atl-image\" src=\"images/newDesign/hotline-uk.jpg\" b-79gt6eq4q2></div>\n\n\t");

            builder.OpenComponent<TouchScreenToContinue>(4);
            builder.AddAttribute(5, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
