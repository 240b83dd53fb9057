using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Hotline panel: a fixed picture block, then three text lines (title, number, free-call note),
    /// then the shared touch prompt. All four parameters are plain strings.
    /// </summary>
    public class HotLine : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string NumberText { get; set; }

        [Parameter]
        public string FreeNumberText { get; set; }

        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "index-hotline-content");
            // Each element, including those inside the markup strings below, carries this same b-
            // attribute, because the component's scoped CSS selectors only match elements that
            // have it.
            builder.AddAttribute(2, "b-do1432gvfe");

            // The ellipse has rx = cx = 56, so the circle fills a 112 by 112 box starting at the
            // SVG origin.
            builder.AddMarkupContent(3, "<div class=\"index-hotline-items-image\" b-do1432gvfe><div class=\"index-hotline-atl-image\" b-do1432gvfe><img class=\"index-hotline-atl-image-hotline\" src=\"images/newDesign/ASSISTANCE_CLIENT.png\" b-do1432gvfe>\n\t\t\t<div class=\"index-hotline-groupe_4212\" b-do1432gvfe><svg b-do1432gvfe><ellipse class=\"index-hotline-ellipse_111\" rx=\"56\" ry=\"56\" cx=\"56\" cy=\"56\" b-do1432gvfe></ellipse></svg>\n\t\t\t\t<img class=\"index-hotline-groupe_de_masques_23\" src=\"images/newDesign/Groupe_de_masques_23.png\" b-do1432gvfe></div></div></div>\n\n\n\t");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "index-hotline-items-titre");
            builder.AddAttribute(6, "b-do1432gvfe");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "index-hotline-text");
            builder.AddAttribute(9, "b-do1432gvfe");

            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "b-do1432gvfe");
            // AddContent writes the string as encoded text, so markup in Title, NumberText or
            // FreeNumberText is shown literally rather than parsed.
            builder.AddContent(12, Title);
            builder.CloseElement();

            builder.AddMarkupContent(13, "<br b-do1432gvfe>\n\t\t\t");

            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "style", "font-family:Bebas Neue Pro;");
            builder.AddAttribute(16, "b-do1432gvfe");
            builder.AddContent(17, NumberText);
            builder.CloseElement();

            builder.AddMarkupContent(18, "  <br b-do1432gvfe>\n\t\t\t");

            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "style", "font-family:Bebas Neue Pro;font-size:20px;");
            builder.AddAttribute(21, "b-do1432gvfe");
            builder.AddContent(22, FreeNumberText);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(23, "\n\n\t");

            // Passes the prompt text through unchanged. A null value is forwarded as null.
            builder.OpenComponent<TouchScreenToContinue>(24);
            builder.AddAttribute(25, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
