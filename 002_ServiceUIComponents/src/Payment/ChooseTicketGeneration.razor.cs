using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Components.Notification;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Services;

namespace ServiceUI.Components.Payment
{
    /// <summary>
    /// Uses the same step layout as the payment page, so this screen keeps the page frame while it
    /// replaces the payment content.
    /// </summary>
    [Layout(typeof(StepLayout))]
    public class ChooseTicketGeneration : ChooseTicketGenerationBase
    {
        /// <summary>
        /// Renders one of two screens. It shows either the receipt choice (e-mail, paper or
        /// continue without a receipt) or, once e-mail was picked, only the e-mail keyboard.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "choose-ticket-generation-content");
            // Scoped-CSS attribute. The component's isolated styles only reach elements that carry
            // it, so every element here repeats it.
            __builder.AddAttribute(2, "b-q63l0w6jo0");
            // While the keyboard is open, the header, step indicator and buttons are not rendered
            // at all.
            if (!ShowEmailKeyboard)
            {
                __builder.AddMarkupContent(3, "<img class=\"header-illustration\" src=\"images/newDesign/impression-recu-2.png\" b-q63l0w6jo0>");
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.PerimeterAndSpiral>(4);
                __builder.CloseComponent();
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.StepIndicator>(5);
                __builder.AddAttribute(6, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(GUIService.GetFormattedAmount(BasketAmount)));
                __builder.AddAttribute(7, "StepNumber", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Int32>((int)ScopedGUIService.WorkflowTotalStepsNb));
                __builder.CloseComponent();
                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "title");
                __builder.AddAttribute(10, "b-q63l0w6jo0");
                __builder.OpenElement(11, "span");
                __builder.AddAttribute(12, "b-q63l0w6jo0");
                __builder.AddContent(13, GetString("payment.choosingticket"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.OpenElement(14, "div");
                __builder.AddAttribute(15, "class", "controls");
                __builder.AddAttribute(16, "b-q63l0w6jo0");
                // The greyed-out variant has the same markup but no onclick, so tapping it does
                // nothing. It uses its own sequence numbers, so switching availability replaces
                // the element instead of patching the handler away.
                if (networkAvailable)
                {
                    __builder.OpenElement(17, "div");
                    __builder.AddAttribute(18, "class", "input control");
                    __builder.AddAttribute(19, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (global::System.Func<global::System.Threading.Tasks.Task>)(() => EnterEmail())));
                    __builder.AddAttribute(20, "b-q63l0w6jo0");
                    __builder.OpenElement(21, "span");
                    __builder.AddAttribute(22, "b-q63l0w6jo0");
                    __builder.AddContent(23, GetString("payment.mail"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(24, "div");
                    __builder.AddAttribute(25, "class", "input control");
                    __builder.AddAttribute(26, "style", "opacity:0.25;");
                    __builder.AddAttribute(27, "b-q63l0w6jo0");
                    __builder.OpenElement(28, "span");
                    __builder.AddAttribute(29, "b-q63l0w6jo0");
                    __builder.AddContent(30, GetString("payment.mail"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // Same rule as the e-mail option: paper is clickable only when the printer is
                // available, otherwise it is shown at 0.25 opacity with no handler.
                if (printerAvailable)
                {
                    __builder.OpenElement(31, "div");
                    __builder.AddAttribute(32, "class", "input control");
                    __builder.AddAttribute(33, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (global::System.Func<global::System.Threading.Tasks.Task>)(() => PrintReceipt())));
                    __builder.AddAttribute(34, "b-q63l0w6jo0");
                    __builder.OpenElement(35, "span");
                    __builder.AddAttribute(36, "b-q63l0w6jo0");
                    __builder.AddContent(37, GetString("payment.paper"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(38, "div");
                    __builder.AddAttribute(39, "class", "input control");
                    __builder.AddAttribute(40, "style", "opacity:0.25;");
                    __builder.AddAttribute(41, "b-q63l0w6jo0");
                    __builder.OpenElement(42, "span");
                    __builder.AddAttribute(43, "b-q63l0w6jo0");
                    __builder.AddContent(44, GetString("payment.paper"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.OpenElement(45, "div");
                __builder.AddAttribute(46, "class", "continue");
                __builder.AddAttribute(47, "b-q63l0w6jo0");
                __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(48);
                __builder.AddAttribute(49, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(GetString("global.continue")));
                __builder.AddAttribute(50, "Style", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
                __builder.AddAttribute(51, "Color", "primary");
                // The continue button always goes through IgnoreReceipt, so leaving this screen
                // without picking e-mail or paper is always possible, even when both are greyed
                // out.
                __builder.AddAttribute(52, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (global::System.Func<global::System.Threading.Tasks.Task>)(() => IgnoreReceipt()))));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(53, "div");
                __builder.AddAttribute(54, "class", "keyboard");
                __builder.AddAttribute(55, "b-q63l0w6jo0");
                __builder.OpenComponent<ServiceUI.Components.Notification.EmailKeyboard>(56);
                // OnEndEmail receives the keyboard's result and decides what happens next.
                __builder.AddAttribute(57, "EndEmail", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ServiceUI.Components.EndEmailEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ServiceUI.Components.EndEmailEventArgs>(this, (global::System.Func<ServiceUI.Components.EndEmailEventArgs, global::System.Threading.Tasks.Task>)(__e => OnEndEmail(__e)))));
                // The keyboard is pre-filled with the basket's current receipt address, so
                // reopening it shows the address typed before.
                __builder.AddAttribute(58, "InitialValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(Basket.ReceiptEmail));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
