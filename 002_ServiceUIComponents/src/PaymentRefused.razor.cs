using Microsoft.AspNetCore.Components;
using ServiceUI.Components.Shared;
using draveza.model.Payment;
using System;
using ServiceUI.Models.Order;

namespace ServiceUI.Components
{
    /// <summary>
    /// Outcome reported to the owner through OnResult. Back and ChangePayment come from the same
    /// left button, depending on MultiplePaymentMean; Retry always comes from the right button.
    /// </summary>
    public enum PaymentRefusedResult
    {
        Back,
        Retry,
        ChangePayment
    }

    /// <summary>
    /// Payment-refused notice with two buttons. It changes no state and never navigates: every
    /// click only raises OnResult, so the owner decides what happens next.
    /// </summary>
    public class PaymentRefused : PaymentRefusedBase
    {
        /// <summary>
        /// Each element carries the "b-iw0lc4tu55" attribute because the component's scoped
        /// stylesheet matches on it; an element without it loses its styling. Sequence numbers
        /// identify positions for diffing and must stay unique within this method.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "payment-refused-content");
            __builder.AddAttribute(2, "b-iw0lc4tu55");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "payment-refused-texts");
            __builder.AddAttribute(5, "b-iw0lc4tu55");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "payment-refused-icon");
            __builder.AddAttribute(8, "b-iw0lc4tu55");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "warning-icon");
            __builder.AddAttribute(11, "b-iw0lc4tu55");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "warning-icon-wraper");
            __builder.AddAttribute(14, "b-iw0lc4tu55");
            __builder.OpenComponent<ServiceUI.Components.Shared.Common.Icons.WarningIcon>(15);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(16, "\n        ");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "payment-refused-title");
            __builder.AddAttribute(19, "b-iw0lc4tu55");
            __builder.OpenElement(20, "span");
            __builder.AddAttribute(21, "b-iw0lc4tu55");
            __builder.AddContent(22, GetString("payment.paymentrefused"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(23, "\n        ");
            __builder.OpenElement(24, "div");
            __builder.AddAttribute(25, "class", "payment-refused-desc");
            __builder.AddAttribute(26, "b-iw0lc4tu55");
            __builder.OpenElement(27, "span");
            __builder.AddAttribute(28, "b-iw0lc4tu55");
            __builder.AddContent(29, GetString("payment.tryagainothermean"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(30, "\n    ");
            __builder.OpenElement(31, "div");
            __builder.AddAttribute(32, "class", "payment-refused-controls");
            __builder.AddAttribute(33, "b-iw0lc4tu55");
            __builder.OpenElement(34, "div");
            __builder.AddAttribute(35, "class", "payment-refused-control");
            __builder.AddAttribute(36, "b-iw0lc4tu55");
            // Both branches show the same "payment.changemean" label; only the reported result
            // differs. With more than one payment mean the owner gets ChangePayment, otherwise
            // Back. Separate sequence numbers per branch make a change of MultiplePaymentMean
            // replace the button instead of patching it.
            if (MultiplePaymentMean)
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(37);
                __builder.AddAttribute(38, "Id", "return");
                __builder.AddAttribute(39, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("payment.changemean")));
                __builder.AddAttribute(40, "AdaptativeText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder.AddAttribute(41, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
                __builder.AddAttribute(42, "Color", "font");
                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(43, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                {
                    await OnResult.InvokeAsync(PaymentRefusedResult.ChangePayment);
                })));
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(44);
                __builder.AddAttribute(45, "Id", "return");
                __builder.AddAttribute(46, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("payment.changemean")));
                __builder.AddAttribute(47, "AdaptativeText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder.AddAttribute(48, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
                __builder.AddAttribute(49, "Color", "font");
                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(50, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                {
                    await OnResult.InvokeAsync(PaymentRefusedResult.Back);
                })));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(51, "\n        ");
            __builder.OpenElement(52, "div");
            __builder.AddAttribute(53, "class", "payment-refused-control");
            __builder.AddAttribute(54, "b-iw0lc4tu55");
            __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(55);
            __builder.AddAttribute(56, "Id", "continue");
            __builder.AddAttribute(57, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("payment.retry")));
            __builder.AddAttribute(58, "AdaptativeText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
            __builder.AddAttribute(59, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(60, "Color", "primary");
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(61, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
            {
                // Retry is offered whatever MultiplePaymentMean holds.
                await OnResult.InvokeAsync(PaymentRefusedResult.Retry);
            })));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
