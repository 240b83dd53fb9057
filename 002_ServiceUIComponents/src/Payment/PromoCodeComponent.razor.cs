using Microsoft.AspNetCore.Components;
using ServiceUI.Components.Shared;
using System.Net.Http;
using ServiceUI.Components.Shared.Common;
using Task = System.Threading.Tasks.Task;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Services;
using ServiceUI.Components.Notification;

namespace ServiceUI.Components.Payment
{
    /// <summary>
    /// Promo code screen. The code is typed on the virtual keyboard and shown read-only. Two
    /// nullable flags choose the error state, and null means the code has not been checked yet.
    /// </summary>
    public class PromoCodeComponent : PromoCodeComponentBase
    {
        #region Generated Renderer

        /// <summary>
        /// Blazor diffs renders by sequence number, so each number belongs to one fixed place in
        /// the markup. Keep existing numbers when adding elements; do not renumber by the order
        /// things run in.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "promocode-content");
            // This attribute is the CSS isolation scope for this component. Any new element needs
            // it, or the component's scoped styles will not match it.
            __builder.AddAttribute(2, "b-2k48e38jfn");
            __builder.OpenComponent<PerimeterAndSpiral>(3);
            __builder.CloseComponent();
            __builder.AddMarkupContent(4, "\n    ");
            __builder.OpenComponent<StepIndicator>(5);
            __builder.AddAttribute(6, "Price", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((GUIService.GetFormattedAmount(BasketAmount))));
            __builder.AddAttribute(7, "StepNumber", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(((int)ScopedGUIService.WorkflowTotalStepsNb)));
            __builder.CloseComponent();
            __builder.AddMarkupContent(8, "\n\n    ");
            __builder.OpenElement(9, "div");
            // Either flag being true adds the error style. Null compares unequal to true, so an
            // unchecked code renders with the plain style.
            __builder.AddAttribute(10, "class", "promo-input " + (PromoCodeIsInvalid == true || PromoCodeIsAmountTooHigh == true ? "promo-input-error" : ""));
            __builder.AddAttribute(11, "b-2k48e38jfn");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "promo-code");
            __builder.AddAttribute(14, "b-2k48e38jfn");

            // An invalid code takes precedence over an amount that is too high, so only one
            // message shows. While either message shows, the typed code itself is not displayed.
            if (PromoCodeIsInvalid != null && PromoCodeIsInvalid == true)
            {
                __builder.OpenElement(15, "div");
                __builder.AddAttribute(16, "class", "invalid-code");
                __builder.AddAttribute(17, "b-2k48e38jfn");
                __builder.AddContent(18, GetString("inputpromocode.invalidpromocode"));
                __builder.CloseElement();
            }
            else if (PromoCodeIsAmountTooHigh != null && PromoCodeIsAmountTooHigh == true)
            {
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", "invalid-code-amount");
                __builder.AddAttribute(21, "b-2k48e38jfn");
                __builder.AddContent(22, GetString("voucher.amountlargerthanprice"));
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(23, "span");
                __builder.AddAttribute(24, "b-2k48e38jfn");
                __builder.AddContent(25, PromoCode);
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();

            // This notice does not depend on the two code flags, so it can appear together with
            // either error message.
            if (PromoCodeServiceUnvalable is true)
            {
                __builder.OpenElement(26, "div");
                __builder.AddAttribute(27, "class", "promocode-service-unvalaible");
                __builder.AddAttribute(28, "b-2k48e38jfn");
                __builder.AddContent(29, GetString("promocode.service.unabailable"));
                __builder.CloseElement();
            }

            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "keyboard-container");
            __builder.AddAttribute(32, "b-2k48e38jfn");
            __builder.OpenComponent<VirtualKeyboard>(33);
            // Each key press goes to AddLetterToPromoCode. KeyboardName chooses the layout.
            __builder.AddAttribute(34, "OnItemClicked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<VirtualKeyboardItemClickedEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<VirtualKeyboardItemClickedEventArgs>(this, AddLetterToPromoCode)));
            __builder.AddAttribute(35, "KeyboardLayoutName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(KeyboardName));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(36, "\n\n    ");
            __builder.OpenElement(37, "div");
            __builder.AddAttribute(38, "class", "controls");
            __builder.AddAttribute(39, "b-2k48e38jfn");
            __builder.OpenElement(40, "div");
            __builder.AddAttribute(41, "class", "control-btn cancel-btn");
            __builder.AddAttribute(42, "b-2k48e38jfn");
            __builder.OpenComponent<DravezaButton>(43);
            __builder.AddAttribute(44, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString("global.cancel")));
            __builder.AddAttribute(45, "Color", "tertiary");
            __builder.AddAttribute(46, "Style", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ButtonStyle>(ButtonStyle.Filled));
            // Cancel calls IgnorePromoCode and OK calls ValidatePromoCode. Neither button is ever
            // disabled here.
            __builder.AddAttribute(47, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, IgnorePromoCode)));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\n        ");
            __builder.OpenElement(49, "div");
            __builder.AddAttribute(50, "class", "control-btn validate-btn");
            __builder.AddAttribute(51, "b-2k48e38jfn");
            __builder.OpenComponent<DravezaButton>(52);
            __builder.AddAttribute(53, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString("global.ok")));
            __builder.AddAttribute(54, "Color", "primary");
            __builder.AddAttribute(55, "Style", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ButtonStyle>(ButtonStyle.Filled));
            __builder.AddAttribute(56, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, ValidatePromoCode)));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #endregion
    }

}
