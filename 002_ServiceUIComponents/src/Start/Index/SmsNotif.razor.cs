using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared.Common.Template;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// SMS alert panel: a fixed vector illustration, the title line, and the touch prompt. Index
    /// builds Title with the configured notification delay already filled in.
    /// </summary>
    public class SmsNotif : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string TouchScreenText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "index-sms-notif-content");
            builder.AddAttribute(2, "b-dwreh2a7i9");

            // This is a static drawing with no bound values. The "1" in the small badge is fixed
            // text. Each ellipse has rx = cx, so it fills a square from the SVG origin. For
            // example, radius 53.068 gives a box of about 106.14 by 106.14. Path coordinates such
            // as 1.2e-36 are effectively zero.
            builder.AddMarkupContent(3, "<div class=\"index-sms-notif-items-image\" b-dwreh2a7i9><img class=\"index-sms-notif-atl-image\" src=\"images/newDesign/Groupe_de_masques_17.png\" b-dwreh2a7i9>\n\t\t<div class=\"index-sms-notif-group_4218\" b-dwreh2a7i9><svg class=\"index-sms-notif-ellipse_95\" b-dwreh2a7i9><ellipse class=\"index-sms-notif-ellipse_95_b\" rx=\"53.068443298339844\" ry=\"53.068443298339844\" cx=\"53.068443298339844\" cy=\"53.068443298339844\" b-dwreh2a7i9></ellipse></svg>\n\t\t\t<div class=\"index-sms-notif-group_330\" b-dwreh2a7i9><div class=\"index-sms-notif-group_329\" b-dwreh2a7i9><svg class=\"index-sms-notif-path_1661\" viewBox=\"0 0 43.872 27.198\" b-dwreh2a7i9><path class=\"index-sms-notif-path_1661_b\" d=\"M 0 1.2078883355779e-36 L -7.174462850046015e-31 27.19791221618652 L 43.87177276611328 27.19791221618652 L 43.87177276611328 1.795174046564479e-29 L 22.24291229248047 9.101499545874437e-30 L 0 1.2078883355779e-36 Z\" b-dwreh2a7i9></path></svg>\n\t\t\t\t\t<svg class=\"index-sms-notif-path_1662\" viewBox=\"0 0 37.448 14.077\" b-dwreh2a7i9><path class=\"index-sms-notif-path_1662_b\" d=\"M 37.44818496704102 14.07730579376221 L 18.76791000366211 7.679573430871188e-30 L 5.760242053492632e-30 14.07730579376221\" b-dwreh2a7i9></path></svg>\n\t\t\t\t\t<svg class=\"index-sms-notif-line_138\" viewBox=\"0 0 15.171 10.455\" b-dwreh2a7i9><path class=\"index-sms-notif-line_138_b\" d=\"M 15.17061424255371 0 L 0 10.45547676086426\" b-dwreh2a7i9></path></svg>\n\t\t\t\t\t<svg class=\"index-sms-notif-line_139\" viewBox=\"0 0 15.171 10.455\" b-dwreh2a7i9><path class=\"index-sms-notif-line_139_b\" d=\"M 0 0 L 15.17061424255371 10.45547676086426\" b-dwreh2a7i9></path></svg></div>\n\t\t\t\t<svg class=\"index-sms-notif-ellipse_93\" b-dwreh2a7i9><ellipse class=\"index-sms-notif-ellipse_93_b\" rx=\"15.266266822814941\" ry=\"15.266266822814941\" cx=\"15.266266822814941\" cy=\"15.266266822814941\" b-dwreh2a7i9></ellipse></svg>\n\t\t\t\t<svg class=\"index-sms-notif-ellipse_94\" b-dwreh2a7i9><ellipse class=\"index-sms-notif-ellipse_94_b\" rx=\"13.085371017456055\" ry=\"13.085371017456055\" cx=\"13.085371017456055\" cy=\"13.085371017456055\" b-dwreh2a7i9></ellipse></svg>\n\t\t\t\t<div class=\"index-sms-notif-n__e\" b-dwreh2a7i9><span b-dwreh2a7i9>1</span></div></div>\n\t\t\t<svg class=\"index-sms-notif-path_1738\" viewBox=\"0 0 30.273 31.962\" b-dwreh2a7i9><path class=\"index-sms-notif-path_1738_b\" d=\"M 13.81098747253418 0 L 9.492519304168836e-16 31.9615535736084 L 30.27300643920898 11.46738243103027 L 13.81098747253418 0 Z\" b-dwreh2a7i9></path></svg></div></div>\n\n\t");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "index-sms-notif-items-titre");
            builder.AddAttribute(6, "b-dwreh2a7i9");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "index-sms-notif-text");
            builder.AddAttribute(9, "b-dwreh2a7i9");

            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "b-dwreh2a7i9");
            // Title is added as text, so braces or markup left in the localized string appear
            // literally.
            builder.AddContent(12, Title);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(13, "\n\n\t");

            // Every start panel uses the same TouchScreenToContinue component, so the prompt looks
            // the same on each one.
            builder.OpenComponent<TouchScreenToContinue>(14);
            builder.AddAttribute(15, "TouchScreenText", TouchScreenText);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
