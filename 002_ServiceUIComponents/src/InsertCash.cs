using draveza.model;
using draveza.model.Payment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using ServiceUI.Components.Shared.Common.Icons;
using System;
using System.Linq;

namespace ServiceUI.Components
{
    /// <summary>
    /// Cash instructions. Each cash type the basket does not accept is listed as unavailable, and
    /// the no-change warning always shows.
    /// </summary>
    public class InsertCash : InsertCashBase
    {
        private const string CssScope = "b-t6v5yrict7";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "insert-cash-content");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "span");
            builder.AddAttribute(4, CssScope);
            builder.AddContent(5, GetString("payment.insertamount"));
            builder.CloseElement();

            // Coin and banknote are checked separately, so both lines appear when neither is
            // accepted.
            if (!Basket.PaymentTypes.Contains(EPaymentType.Coin))
            {
                builder.OpenElement(6, "span");
                builder.AddAttribute(7, "class", "fit-text");
                builder.AddAttribute(8, CssScope);
                // The text key is built from the lowercased enum name, e.g.
                // "choosepaymentmean.coin". Renaming the enum member changes the key.
                builder.AddContent(9, GetString("choosepaymentmean." + EPaymentType.Coin.ToString().ToLowerInvariant()) + ": " + GetString("choosepaymentmean.unavailable"));
                builder.CloseElement();
            }

            if (!Basket.PaymentTypes.Contains(EPaymentType.Bill))
            {
                builder.OpenElement(10, "span");
                builder.AddAttribute(11, "class", "fit-text");
                builder.AddAttribute(12, CssScope);
                builder.AddContent(13, GetString("choosepaymentmean." + EPaymentType.Bill.ToString().ToLowerInvariant()) + ": " + GetString("choosepaymentmean.unavailable"));
                builder.CloseElement();
            }

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "no-cash-back-icon");
            builder.AddAttribute(16, CssScope);
            builder.OpenComponent<WarningIcon>(17);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(18, "\n    ");
            builder.OpenElement(19, "p");
            builder.AddAttribute(20, "class", "no-cash-back-text adaptative-text");
            builder.AddAttribute(21, CssScope);
            // Shown whatever payment types are accepted.
            builder.AddContent(22, GetString("payment.nocashreturn"));
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
