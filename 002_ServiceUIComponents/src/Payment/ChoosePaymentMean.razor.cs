using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using draveza.model.Payment;
using System;
using ServiceUI.Components.Shared;
using System.Linq;
using ServiceUI.Models.Order;
using static ServiceUI.Models.Order.PaymentTypesGroup;

namespace ServiceUI.Components.Payment
{
    /// <summary>
    /// Routed page at /choosepaymentmean. Renders one of three states: the list of payment groups,
    /// the no-receipt prompt, or only the step indicator.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/choosepaymentmean")]
    public class ChoosePaymentMean : ChoosePaymentMeanBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Both collections must be present before drawing the list, because the button style
            // reads availableTypes for every group.
            if (paymentDevices == null || availableTypes == null || IsLoading)
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.Loader>(0);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "class", "main-content");
                __builder.AddAttribute(3, "b-jnkkxna7lo");
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.PerimeterAndSpiral>(4);
                __builder.CloseComponent();
                __builder.AddMarkupContent(5, "\n        ");
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.StepIndicator>(6);
                __builder.AddAttribute(7, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GUIService.GetFormattedAmount(SavedPrice.Value)));
                // The indicator shows the step before the last one: with WorkflowTotalStepsNb at 5
                // it shows 4.
                __builder.AddAttribute(8, "StepNumber", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>((int)ScopedGUIService.WorkflowTotalStepsNb - 1));
                __builder.CloseComponent();
                // The list appears only with two or more configured types. With one or none and
                // AskContinue false, only the perimeter and step indicator render.
                if (Context.ConfiguredPaymentTypes.Count > 1 && !AskContinue)
                {
                    __builder.AddMarkupContent(9, "<div class=\"header\" b-jnkkxna7lo><img src=\"images/newDesign/MODE_PAIEMENT.png\" b-jnkkxna7lo></div>");
                    __builder.OpenElement(10, "div");
                    __builder.AddAttribute(11, "class", "content-container");
                    __builder.AddAttribute(12, "b-jnkkxna7lo");
                    __builder.OpenElement(13, "div");
                    __builder.AddAttribute(14, "class", "title main-title");
                    __builder.AddAttribute(15, "b-jnkkxna7lo");
                    __builder.OpenElement(16, "span");
                    __builder.AddAttribute(17, "b-jnkkxna7lo");
                    __builder.AddContent(18, GetString("choosepaymentmean.title"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(19, "\n\n                ");
                    __builder.OpenElement(20, "div");
                    __builder.AddAttribute(21, "class", "payment-btns");
                    __builder.AddAttribute(22, "b-jnkkxna7lo");
                    // Every iteration reuses the same sequence numbers and no key, so entries are
                    // matched by position; reordering paymentTypes updates entries in place rather
                    // than moving them.
                    for (int c = 0; c < paymentTypes.Count; c++)
                    {
                        // The for variable c is shared across iterations, so a handler capturing
                        // it would see its final value. The local copy gives each click handler
                        // its own group.
                        PaymentTypesGroup payment = paymentTypes[c];
                        __builder.OpenComponent<BlazorAnimate.Animate>(23);
                        // Entry direction alternates by index: 0 slides left, 1 right, 2 left.
                        __builder.AddAttribute(24, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(c % 2 == 0 ? BlazorAnimate.Animations.SlideLeft : BlazorAnimate.Animations.SlideRight));
                        __builder.AddAttribute(25, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds(0.8))));
                        __builder.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                        {
                            __builder2.OpenElement(27, "div");
                            __builder2.AddAttribute(28, "class", "input choice-btn payment-mean-btn");
                            __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(29, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                            {
                                await ValidatePaymentMean(payment);
                            }));
                            // A group with none of its types in availableTypes is dimmed to 0.25
                            // opacity but keeps its click handler, so ValidatePaymentMean is still
                            // called for it.
                            __builder2.AddAttribute(30, "style", !payment.Types.Any(t => availableTypes.Contains(t)) ? "opacity:0.25;":"");
                            __builder2.AddAttribute(31, "b-jnkkxna7lo");
                            __builder2.OpenElement(32, "span");
                            __builder2.AddAttribute(33, "b-jnkkxna7lo");
                            // The key is "choosepaymentmean." plus DisplayedType's text. When no
                            // translation exists, that text itself is shown.
                            __builder2.AddContent(34, GetTranslatedStringOrDefault(string.Format("choosepaymentmean.{0}", payment.DisplayedType), payment.DisplayedType.ToString()));
                            __builder2.CloseElement();
                            __builder2.CloseElement();
                        }));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                    // The popup is drawn after the buttons, so it comes later in document order,
                    // and only in the list state. Return calls NoMoneyLoss; continue calls
                    // ValidateContinueCreditCard with true.
                    if (DisplayWarningLost)
                    {
                        __builder.OpenElement(35, "div");
                        __builder.AddAttribute(36, "class", "choose-payment-already-inserted-popup");
                        __builder.AddAttribute(37, "b-jnkkxna7lo");
                        __builder.OpenComponent<AlreadyInsertedPopup>(38);
                        __builder.AddAttribute(39, "OnReturn", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, NoMoneyLoss)));
                        __builder.AddAttribute(40, "OnContinue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, async () =>
                        {
                            await ValidateContinueCreditCard(true);
                        })));
                        __builder.CloseComponent();
                        __builder.CloseElement();
                    }
                }
                else if (AskContinue)
                {
                    __builder.AddMarkupContent(41, "<img class=\"illustration\" src=\"images/newDesign/no_receipt.png\" b-jnkkxna7lo>");
                    __builder.OpenElement(42, "div");
                    __builder.AddAttribute(43, "class", "title");
                    __builder.AddAttribute(44, "b-jnkkxna7lo");
                    __builder.OpenElement(45, "span");
                    __builder.AddAttribute(46, "b-jnkkxna7lo");
                    __builder.AddContent(47, GetString("choosepaymentmean.noticket"));
                    __builder.AddMarkupContent(48, "\n                    ");
                    __builder.AddContent(49, GetString("choosepaymentmean.wishcontinue"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.OpenComponent<BlazorAnimate.Animate>(50);
                    __builder.AddAttribute(51, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.SlideLeft));
                    __builder.AddAttribute(52, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds(0.8))));
                    __builder.AddAttribute(53, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                    {
                        __builder2.OpenElement(54, "div");
                        __builder2.AddAttribute(55, "class", "input choice-btn yes-btn");
                        __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(56, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                        {
                            await ValidateContinueCreditCard(false);
                        }));
                        __builder2.AddAttribute(57, "b-jnkkxna7lo");
                        __builder2.OpenElement(58, "span");
                        __builder2.AddAttribute(59, "b-jnkkxna7lo");
                        __builder2.AddContent(60, GetString("global.continue"));
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                    }));
                    __builder.CloseComponent();
                    __builder.OpenComponent<BlazorAnimate.Animate>(61);
                    __builder.AddAttribute(62, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.SlideRight));
                    __builder.AddAttribute(63, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds(0.8))));
                    __builder.AddAttribute(64, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                    {
                        __builder2.OpenElement(65, "div");
                        __builder2.AddAttribute(66, "class", "input choice-btn no-btn");
                        __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(67, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this,  NoTicket));
                        __builder2.AddAttribute(68, "b-jnkkxna7lo");
                        __builder2.OpenElement(69, "span");
                        __builder2.AddAttribute(70, "b-jnkkxna7lo");
                        __builder2.AddContent(71, GetString("global.back"));
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                    }));
                    __builder.CloseComponent();
                }
                // Closes the main-content div shared by all three states.
                __builder.CloseElement();
            }
        }
    }
}
