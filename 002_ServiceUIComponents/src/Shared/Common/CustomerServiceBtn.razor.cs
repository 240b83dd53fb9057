using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Round hotline button. Open chooses between the arrow image used inside the popup and the
    /// icon used on the page.
    /// </summary>
    public class CustomerServiceBtn : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "info-btn back-btn");
            __builder.AddAttribute(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Show));
            // Stopping propagation keeps this click from reaching the page div in StepLayout, so
            // opening or closing the hotline popup never calls ResetTimeout.
            __builder.AddEventStopPropagationAttribute(3, "onclick", true);
            __builder.AddAttribute(4, "id", "CustomerServiceBtn");
            // The outer circle is drawn in both states: radius 48 centred at 48,48, so 96 by 96.
            __builder.AddMarkupContent(5, "<div class=\"Groupe_1\"><svg class=\"EllipseBack\"><ellipse id=\"EllipseBack\" rx=\"48\" ry=\"48\" cx=\"48\" cy=\"48\"></ellipse></svg></div>");
            // StepLayout passes Open true inside the popup, where Show clears the popup flag. On
            // the page it leaves Open false, and Show opens the popup.
            if (Open)
            {
                // The two branches use different sequence numbers (6, 7 and 8, 9), so flipping
                // Open replaces the content instead of patching it.
                __builder.AddMarkupContent(6, "<div id=\"BackbtnGroupe_3\"><div id=\"BackbtnGroupe_2_cx\"><svg class=\"BackbtnEllipse_2_cy\"><ellipse id=\"BackbtnEllipse_open\" rx=\"33\" ry=\"33\" cx=\"33\" cy=\"33\"></ellipse></svg></div></div>\n        ");
                __builder.AddMarkupContent(7, "<div id=\"Groupe_4180\"><img src=\"images/backArrow.ico\" class=\"backimg\"></div>");
            }
            else
            {
                // This is the same 66 by 66 inner circle as the open state, but its ellipse id
                // differs, so CSS can style the two states apart.
                __builder.AddMarkupContent(8, "<div id=\"BackbtnGroupe_3\"><div id=\"BackbtnGroupe_2_cx\"><svg class=\"BackbtnEllipse_2_cy\"><ellipse id=\"BackbtnEllipse_2_cy\" rx=\"33\" ry=\"33\" cx=\"33\" cy=\"33\"></ellipse></svg></div></div>\n        ");
                __builder.AddMarkupContent(9, "<div id=\"Groupe_4180\"><svg class=\"EllipseBack09\"><ellipse id=\"EllipseBack09\" rx=\"20.409046173095703\" ry=\"19.09534454345703\" cx=\"20.409046173095703\" cy=\"19.09534454345703\"></ellipse></svg>\n            <svg class=\"Trac_1763\" viewBox=\"0 0 11.438 11.151\"><path id=\"Trac_1763\" d=\"M 4.301078796386719 0 L 0 11.15131378173828 C 7.62939453125e-06 11.15131378173828 11.43796539306641 6.050857543945312 11.43796539306641 6.050857543945312 C 11.43795776367188 6.050857543945312 4.301078796386719 0 4.301078796386719 0 Z\"></path></svg>\n            <div id=\"Groupe_4179\"><div id=\"Groupe_4178\"><svg class=\"EllipseBack10\"><ellipse id=\"EllipseBack10\" rx=\"2.7156929969787598\" ry=\"2.7156929969787598\" cx=\"2.7156929969787598\" cy=\"2.7156929969787598\"></ellipse></svg>\n                    <svg class=\"Trac_1764\" viewBox=\"1586.069 1627.925 9.38 14.343\"><path id=\"Trac_1764\" d=\"M 1586.723510742188 1627.925048828125 L 1592.432495117188 1627.925048828125 C 1593.310302734375 1627.925048828125 1593.9697265625 1628.726196289062 1593.801025390625 1629.587768554688 L 1591.991821289062 1638.822387695312 C 1591.822265625 1639.688110351562 1592.661376953125 1640.414306640625 1593.490600585938 1640.11328125 C 1593.939819335938 1639.9501953125 1594.3955078125 1639.753173828125 1594.762939453125 1639.526489257812 C 1594.874877929688 1639.457641601562 1595.006713867188 1639.424072265625 1595.13720703125 1639.43994140625 C 1595.319458007812 1639.462158203125 1595.513793945312 1639.574462890625 1595.4287109375 1639.978271484375 C 1595.279907226562 1640.685180664062 1593.675170898438 1642.48046875 1590.518188476562 1642.24755859375 C 1587.301147460938 1642.01025390625 1587.048461914062 1640.303100585938 1586.946899414062 1639.6806640625 C 1586.838745117188 1639.018920898438 1587.965576171875 1633.062866210938 1588.47412109375 1630.58984375 C 1588.590209960938 1630.024658203125 1588.183471679688 1629.486083984375 1587.608154296875 1629.442749023438 L 1586.723510742188 1629.3759765625 C 1586.723510742188 1629.3759765625 1586.530395507812 1629.3759765625 1586.322509765625 1629.18798828125 C 1585.987182617188 1628.885131835938 1585.979248046875 1628.347534179688 1586.33203125 1628.065185546875 C 1586.43505859375 1627.982788085938 1586.564208984375 1627.925048828125 1586.723510742188 1627.925048828125 Z\"></path></svg></div></div></div>");
            }
            __builder.CloseElement();
        }

        [Parameter] public EventCallback Show { get; set; }
        [Parameter] public bool Open { get; set; }
    }
}
