using draveza.model;
using draveza.model.Payment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using ServiceUI.Components.Shared.Common;

namespace ServiceUI.Components
{
    /// <summary>
    /// Class used to encapsulate the payment process.
    /// </summary>
    public class PaymentPopup : PaymentPopupBase
    {
        private const string CssScope = "b-8dg2v9mdbe";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The refusal screen needs a taller popup. Height and padding are passed as CSS custom
            // properties for the stylesheet to read.
            string popupHeight = this.PaymentRefused ? "700px" : "400px";
            string popupPadding = this.PaymentRefused ? "0.5em" : "0.3em 0.5em 0.5em 0.5em";
            string popupStyle = "--popup-height:" + popupHeight + "; --popup-padding:" + popupPadding;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "payment-popup");
            builder.AddAttribute(2, "style", popupStyle);
            builder.AddAttribute(3, CssScope);
            builder.OpenComponent<DravezaPopup>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "payment-popup-content");
                content.AddAttribute(8, CssScope);
                // On refusal the total and the insert instructions are replaced entirely. The
                // refusal's result goes to OnPaymentRefusedResult.
                if (this.PaymentRefused)
                {
                    content.OpenComponent<PaymentRefused>(9);
                    content.AddAttribute<PaymentRefusedResult>(10, "OnResult", EventCallback.Factory.Create<PaymentRefusedResult>(this, OnPaymentRefusedResult));
                    content.CloseComponent();
                }
                else
                {
                    content.OpenElement(11, "div");
                    content.AddAttribute(12, "class", "total");
                    content.AddAttribute(13, CssScope);
                    content.OpenElement(14, "span");
                    content.AddAttribute(15, CssScope);
                    // The total shown is BasketAmount, formatted by GUIService.
                    content.AddContent(16, GUIService.GetFormattedAmount(BasketAmount));
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(17, "\n                ");
                    content.OpenComponent<InsertMoney>(18);
                    content.CloseComponent();
                }
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
