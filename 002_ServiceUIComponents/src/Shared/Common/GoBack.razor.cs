using Microsoft.AspNetCore.Components;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Round back button. The whole div is clickable and calls Back.
    /// </summary>
    public class GoBack : ComponentBase
    {
        /// <summary>
        /// If no delegate is bound, invoking the EventCallback does nothing, so a click has no
        /// effect.
        /// </summary>
        [Parameter] public EventCallback Back { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // Unlike CustomerServiceBtn, this click is not stopped, so it also bubbles to the page
            // div in StepLayout and restarts the inactivity timer.
            __builder.AddAttribute(1, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Back));
            __builder.AddAttribute(2, "id", "btnBack");
            __builder.AddAttribute(3, "class", "btnBack");
            // This uses the same 96 by 96 outer circle as CustomerServiceBtn. The 66 by 66 inner
            // circle and the arrow follow.
            __builder.AddMarkupContent(4, "<div id=\"Groupe_1\"><svg class=\"EllipseBack\"><ellipse id=\"EllipseBack\" rx=\"48\" ry=\"48\" cx=\"48\" cy=\"48\"></ellipse></svg></div>\n    ");
            __builder.AddMarkupContent(5, "<div id=\"BackbtnGroupe_3\"><div id=\"BackbtnGroupe_2\"><svg class=\"BackbtnEllipse_2\"><ellipse id=\"BackbtnEllipse_2\" rx=\"33\" ry=\"33\" cx=\"33\" cy=\"33\"></ellipse></svg></div>\n        <svg class=\"BackbtnArrow\" viewBox=\"32.414 32 30.447 29.114\"><path id=\"BackbtnArrow\" d=\"M 46.07400131225586 32.68500137329102 C 46.05799865722656 32.69800186157227 32.58000183105469 46.14599990844727 32.58000183105469 46.14599990844727 C 32.46900177001953 46.25699996948242 32.41400146484375 46.40399932861328 32.41400146484375 46.54999923706055 L 32.41699981689453 46.55699920654297 L 32.41400146484375 46.56399917602539 C 32.41400146484375 46.70999908447266 32.46900177001953 46.85699844360352 32.58000183105469 46.96799850463867 C 32.58000183105469 46.96799850463867 46.05799865722656 60.41600036621094 46.07400131225586 60.42900085449219 C 46.63100051879883 60.85300064086914 47.31800079345703 61.11399841308594 48.07199859619141 61.11399841308594 C 49.90399932861328 61.11399841308594 51.38899993896484 59.62900161743164 51.38899993896484 57.79700088500977 C 51.38899993896484 56.73099899291992 50.87699890136719 55.79299926757812 50.09600067138672 55.18600082397461 L 44.84700012207031 49.9370002746582 C 44.84700012207031 49.9370002746582 59.35100173950195 49.95000076293945 59.4739990234375 49.95000076293945 C 61.34400177001953 49.95000076293945 62.86100006103516 48.43399810791016 62.86100006103516 46.56399917602539 L 62.86000061035156 46.55699920654297 L 62.86100006103516 46.54999923706055 C 62.86100006103516 44.68000030517578 61.34400177001953 43.16400146484375 59.4739990234375 43.16400146484375 C 59.35100173950195 43.16400146484375 44.84700012207031 43.17699813842773 44.84700012207031 43.17699813842773 L 50.09600067138672 37.92800140380859 C 50.87699890136719 37.32099914550781 51.38899993896484 36.38299942016602 51.38899993896484 35.31700134277344 C 51.38899993896484 33.48500061035156 49.90399932861328 32 48.07199859619141 32 C 47.31800079345703 32 46.63100051879883 32.26100158691406 46.07400131225586 32.68500137329102 Z\"></path></svg></div>");
            __builder.CloseElement();
        }
    }
}
