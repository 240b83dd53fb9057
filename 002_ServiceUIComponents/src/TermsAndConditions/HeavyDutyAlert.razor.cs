using Microsoft.AspNetCore.Components;
using ServiceUI.Components.Shared;

namespace ServiceUI.Components.TermsAndConditions
{
    /// <summary>
    /// Routed page at /heavydutyalert inside StepLayout. It is a static warning whose only action
    /// is the continue button.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/heavydutyalert")]
    public class HeavyDutyAlert : HeavyDutyAlertBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "content");
            // "b-gsxfta3e41" is the scoped-CSS marker; the page stylesheet selects on it, so new
            // elements need it too.
            __builder.AddAttribute(2, "b-gsxfta3e41");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "top-section");
            __builder.AddAttribute(5, "b-gsxfta3e41");
            // Image paths are relative to the web root. The header bar gets its picture only
            // through the inline background-image, so dropping that style leaves an empty bar.
            __builder.AddMarkupContent(6, "<img src=\"images/newDesign/animals.png\" class=\"animals-img\" b-gsxfta3e41>\n        <div class=\"header-bar\" style=\"background-image: url(\'images/newDesign/heavy_duty_bar.png\'); background-size: cover;\" b-gsxfta3e41></div>\n        ");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "header-title");
            __builder.AddAttribute(9, "b-gsxfta3e41");
            __builder.AddContent(10, GetString("heavyduty.title"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\n    ");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "detail");
            __builder.AddAttribute(14, "b-gsxfta3e41");
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "class", "attention-box");
            __builder.AddAttribute(17, "style", "background-image: url(\'images/newDesign/attention_box1.png\'); background-size: cover;");
            __builder.AddAttribute(18, "b-gsxfta3e41");
            __builder.OpenElement(19, "div");
            __builder.AddAttribute(20, "class", "attention-title");
            __builder.AddAttribute(21, "b-gsxfta3e41");
            __builder.AddContent(22, GetString("heavyduty.attention"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(23, "\n        ");
            __builder.OpenElement(24, "div");
            __builder.AddAttribute(25, "class", "highlight-box");
            __builder.AddAttribute(26, "b-gsxfta3e41");
            // Two translated strings joined by one space. Each key should hold its part without
            // leading or trailing spaces, or the gap doubles.
            __builder.AddContent(27, GetString("heavyduty.notification") + " " + GetString("heavyduty.only"));
            __builder.AddMarkupContent(28, "\n            ");
            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "highlight-desc");
            __builder.AddAttribute(31, "style", "background-image: url(\'images/newDesign/attention_box2.png\'); background-size: cover;");
            __builder.AddAttribute(32, "b-gsxfta3e41");
            __builder.OpenElement(33, "div");
            __builder.AddAttribute(34, "class", "text");
            __builder.AddAttribute(35, "b-gsxfta3e41");
            // Same joining rule as the notification line: one space between two separately
            // translated parts.
            __builder.AddContent(36, GetString("heavyduty.intended") + " " + GetString("heavyduty.animal.laundry"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(37, "\n        ");
            __builder.OpenElement(38, "div");
            __builder.AddAttribute(39, "class", "description");
            __builder.AddAttribute(40, "b-gsxfta3e41");
            __builder.OpenElement(41, "p");
            __builder.AddAttribute(42, "b-gsxfta3e41");
            __builder.AddContent(43, GetString("heavyduty.recommended"));
            __builder.CloseElement();
            __builder.AddMarkupContent(44, "\n            ");
            __builder.OpenElement(45, "p");
            __builder.AddAttribute(46, "b-gsxfta3e41");
            __builder.AddContent(47, GetString("heavyduty.thank"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\n        ");
            __builder.OpenElement(49, "div");
            __builder.AddAttribute(50, "class", "custom-button");
            __builder.AddAttribute(51, "b-gsxfta3e41");
            __builder.OpenElement(52, "div");
            __builder.AddAttribute(53, "class", "btn-radius-dark-blue");
            // Lowercase "onclick" on a plain div binds the DOM event directly. The callback awaits
            // GoToNextPageAsync and the component re-renders after it completes.
            __builder.AddAttribute< Microsoft.AspNetCore.Components.Web.MouseEventArgs>(54, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create< Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this,  GoToNextPageAsync));
            __builder.AddAttribute(55, "b-gsxfta3e41");
            __builder.AddContent(56, GetString("global.continue"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
