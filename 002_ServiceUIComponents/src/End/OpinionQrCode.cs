using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ServiceUI.Components.End
{
    /// <summary>
    /// Opinion screen of the opt-in step: a title, the "flash me" text, the opinion QR code and a
    /// "next" button. GetString and Ignore come from OpinionQrCodeBase.
    /// </summary>
    public class OpinionQrCode : OpinionQrCodeBase
    {
        /// <summary>
        /// Sequence numbers are fixed per source position and let Blazor match frames between
        /// renders; keep them unique in this method and never compute them at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "opinion-content");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "id", "opinion-title");
            __builder.AddContent(4, GetString("end.opiniontitle"));
            __builder.CloseElement();
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "opinion-flash-me");
            __builder.AddContent(7, GetString("optin.flashme"));
            __builder.CloseElement();
            __builder.OpenComponent<BlazorAnimate.Animate>(8);
            __builder.AddAttribute(9, "Class", "opinion-qr-code");
            __builder.AddAttribute(10, "Animation", BlazorAnimate.Animations.FlipLeft);
            __builder.AddAttribute(11, "Duration", (System.TimeSpan?)System.TimeSpan.FromSeconds(0.8));
            // The QR image is Animate's child content, so it flips in from the left over 0.8
            // seconds.
            __builder.AddAttribute(12, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddMarkupContent(13, "<img class=\"opinion-qr-code-img\" src=\"images/QRCodes/Opinion_QRCode.png\">");
            }));
            __builder.CloseComponent();
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "opinion-validation");
            __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(16);
            __builder.AddAttribute(17, "id", "opinion-next-button");
            __builder.AddAttribute(18, "Text", GetString("global.next"));
            __builder.AddAttribute(19, "Style", ServiceUI.Components.Shared.ButtonStyle.Filled);
            __builder.AddAttribute(20, "Color", "primary");
            // The next button calls the base's Ignore; this screen offers no other button.
            __builder.AddAttribute(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Ignore));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
