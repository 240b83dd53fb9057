using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Eco-label screen with fixed artwork, a caller-supplied Title and a touch-to-continue prompt.
    /// It has no route, so it appears only when another component renders it.
    /// </summary>
    public class EcoLabel : ComponentBase
    {
        [Parameter] public string Title { get; set; }
        [Parameter] public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "index-eco-label-content");
            builder.AddMarkupContent(2, "<div class=\"index-eco-label-items-image\"><img class=\"index-eco-label-atl-image\" src=\"images/newDesign/Groupe_4087.png\">\n\t\t<div class=\"index-eco-label-atl-image-fleur\"><div class=\"index-eco-label-groupe_4088\"><img src=\"images/newDesign/Groupe_4087.png\"></div>\n\t\t\t<svg class=\"index-eco-label-rectangle_325_br\"><linearGradient id=\"index-eco-label-rectangle_325_br_b\" spreadMethod=\"pad\" x1=\"0.5\" x2=\"0.5\" y1=\"0.078\" y2=\"1.043\"><stop offset=\"0\" stop-color=\"#47c1e2\" stop-opacity=\"1\"></stop>\n\t\t\t\t\t<stop offset=\"0.4688\" stop-color=\"#6dcae3\" stop-opacity=\"0.867\"></stop>\n\t\t\t\t\t<stop offset=\"1\" stop-color=\"#fff\" stop-opacity=\"0\"></stop></linearGradient>\n\t\t\t\t<rect id=\"index-eco-label-rectangle_325_br_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"100%\" height=\"100%\"></rect></svg>\n\t\t\t<div class=\"index-eco-label-groupe_4118\"><img class=\"index-eco-label-groupe_4114\" src=\"images/newDesign/Groupe_4114.png\">\n\t\t\t\t<img class=\"index-eco-label-groupe_4117\" src=\"images/newDesign/Groupe_4117.png\"></div>\n\t\t\t<div class=\"index-eco-label-groupe_4131\"><img class=\"index-eco-label-groupe_4121\" src=\"images/newDesign/Groupe_4121.png\">\n\t\t\t\t<img class=\"index-eco-label-groupe_4130\" src=\"images/newDesign/Groupe_4130.png\"></div></div></div>\n\n\t");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "index-eco-label-items-titre");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "index-eco-label-text");
            builder.OpenElement(7, "span");
            // A null Title renders as empty text instead of throwing.
            builder.AddContent(8, Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(9, "\n\n\n\t");
            builder.OpenComponent<ServiceUI.Components.Shared.Common.Template.TouchScreenToContinue>(10);
            // TouchScreenText is passed through unchanged, including null.
            builder.AddAttribute(11, "TouchScreenText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(TouchScreenText));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
