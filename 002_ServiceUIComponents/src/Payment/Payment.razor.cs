using System.Linq;
using draveza.model;
using draveza.model.Payment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Components.Shared.Common.Icons;
using ServiceUI.Models.Configuration;
using ServiceUI.Models.Payment;
using ServiceUI.Services;

namespace ServiceUI.Components.Payment
{
    /// <summary>
    /// Page reached at /payment. Depending on state it renders a loader, the receipt choice, the
    /// promo code entry or the main payment view, and only one of them at a time.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Microsoft.AspNetCore.Components.Route("/payment")]
    public class Payment : PaymentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // A refused payment sets the centre block's position to "unset" instead of "relative".
            // This goes in as the CSS variable --payment-center-position on the center-content div
            // further down.
            string paymentPosition = IsPaymentRefused ? "unset" : "relative";
            var centerPaymentPositionInheritFromParent = $"--payment-center-position:{paymentPosition}";
            // The loader replaces the whole page. The early return keeps the basket, which may not
            // be ready yet, from being read below.
            if (IsLoading)
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.Loader>(0);
                __builder.CloseComponent();
                return;
            }
            // The receipt flow takes over the whole page, and its Payer starts the same
            // BeginPayment as the plain pay button.
            if (PayeWithReceipt)
            {
                __builder.OpenComponent<ChooseTicketGeneration>(1);
                __builder.AddAttribute(2, "GoBack", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, (global::System.Action)(() => {
                    // Going back leaves the receipt screen only when no payment is in progress.
                    // While ScopedGUIService.IsPaying is true, the flag stays true and the receipt
                    // screen stays up.
                    PayeWithReceipt = ScopedGUIService.IsPaying;
                }
                ))));
                __builder.AddAttribute(3, "BasketAmount", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Decimal>(basketAmount));
                __builder.AddAttribute(4, "Payer", (System.MulticastDelegate)new global::System.Func<global::System.Threading.Tasks.Task>(BeginPayment));
                __builder.CloseComponent();
                return;
            }
            // Each promo code value is passed with a matching ...Changed callback. The child's
            // updates to code, invalid, too-high and service-unavailable flags therefore land in
            // this page's fields and survive when the child closes.
            if (ShowPromoCodeComponent)
            {
                __builder.OpenComponent<PromoCodeComponent>(5);
                __builder.AddAttribute(6, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GUIService.GetFormattedAmount(basketAmount)));
                __builder.AddAttribute(7, "ValidatePromoCode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, (global::System.Func<global::System.Threading.Tasks.Task>)(() => ValidatePromoCode()))));
                __builder.AddAttribute(8, "IgnorePromoCode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, (global::System.Func<global::System.Threading.Tasks.Task>)(() => IgnorePromoCode()))));
                __builder.AddAttribute(9, "BasketAmount", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>(basketAmount));
                __builder.AddAttribute(10, "PromoCodeIsInvalid", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool?>(promoCodeIsInvalid));
                __builder.AddAttribute(11, "PromoCodeIsInvalidChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => promoCodeIsInvalid = __value, promoCodeIsInvalid))));
                __builder.AddAttribute(12, "PromoCodeIsAmountTooHigh", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool?>(promoCodeIsAmountTooHigh));
                __builder.AddAttribute(13, "PromoCodeIsAmountTooHighChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => promoCodeIsAmountTooHigh = __value, promoCodeIsAmountTooHigh));
                __builder.AddAttribute(14, "PromoCode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(promoCode));
                __builder.AddAttribute(15, "PromoCodeChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => promoCode = __value, promoCode))));
                __builder.AddAttribute(16, "PromoCodeServiceUnvalable", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool?>(promoCodeServiceUnvalable));
                __builder.AddAttribute(17, "PromoCodeServiceUnvalableChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => promoCodeServiceUnvalable = __value, promoCodeServiceUnvalable))));
                __builder.CloseComponent();
                return;
            }
            __builder.OpenElement(18, "div");
            __builder.AddAttribute(19, "class", "payment-main-content");
            // tabindex 0 makes the container focusable. Without it the div cannot take focus, and
            // keydown would not reach KeyDown.
            __builder.AddAttribute(20, "onkeydown", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, (global::System.Func<KeyboardEventArgs, global::System.Threading.Tasks.Task>)(__e => KeyDown(__e))));
            __builder.AddAttribute(21, "tabindex", "0");
            __builder.AddAttribute(22, "b-ywgt66uknm");
            // MainPage is assigned only after this element has rendered, so it holds no live
            // element before the first render.
            __builder.AddElementReferenceCapture(23, (global::Microsoft.AspNetCore.Components.ElementReference __value) => { MainPage = (__value); }
            );
            __builder.OpenComponent<ServiceUI.Components.Shared.Common.PerimeterAndSpiral>(24);
            __builder.CloseComponent();
            __builder.AddMarkupContent(25, "\n            ");
            __builder.OpenComponent<ServiceUI.Components.Shared.Common.StepIndicator>(26);
            __builder.AddAttribute(27, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GUIService.GetFormattedAmount(basketAmount)));
            __builder.AddAttribute(28, "StepNumber", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>((int)ScopedGUIService.WorkflowTotalStepsNb));
            __builder.CloseComponent();
            __builder.AddMarkupContent(29, "\n\n            ");
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "header");
            __builder.AddAttribute(32, "style", "min-height: 30%; overflow: hidden;");
            __builder.AddAttribute(33, "b-ywgt66uknm");
            // Card payment shows a single header image. Cash shows a background plus the accepted
            // coins and notes.
            if (!IsCash)
            {
                __builder.AddMarkupContent(34, "<img class=\"creadit-card-header-img\" src=\"images/newDesign/MODE_PAIEMENT.png\" b-ywgt66uknm>");
            }
            else
            {
                __builder.AddMarkupContent(35, "<img class=\"header-background\" src=\"images/newDesign/FOND_BLEU_DEGRADE.png\" b-ywgt66uknm>");
                // With an empty list of payment means the cash header shows only its background.
                if (PaymentMeanVMs.Count != 0)
                {
                    __builder.OpenElement(36, "div");
                    __builder.AddAttribute(37, "class", "available-cash-coins-bills");
                    __builder.AddAttribute(38, "b-ywgt66uknm");
                    __builder.OpenElement(39, "div");
                    __builder.AddAttribute(40, "class", "payment-available-cash-icons");
                    __builder.AddAttribute(41, "b-ywgt66uknm");
                    foreach(PaymentMeanVM ele in PaymentMeanVMs)
                    {
                        // Coins get the coin icon. Every other type gets the note image.
                        if (ele.Type == EPaymentType.Coin)
                        {
                            __builder.OpenElement(42, "div");
                            __builder.AddAttribute(43, "class", "cash-icon coin-icon");
                            __builder.AddAttribute(44, "b-ywgt66uknm");
                            __builder.OpenComponent<ServiceUI.Components.Shared.Common.Icons.CoinIcon>(45);
                            __builder.CloseComponent();
                            __builder.CloseElement();
                        }
                        else if (ele.Type == EPaymentType.Coin)
                        {
                            __builder.OpenElement(46, "div");
                            __builder.AddAttribute(47, "class", "cash-icon coin-icon");
                            __builder.AddAttribute(48, "b-ywgt66uknm");
                            __builder.OpenComponent<ServiceUI.Components.Shared.Common.Icons.CoinIcon>(49);
                            __builder.CloseComponent();
                            __builder.CloseElement();
                        }
                        else
                        {
                            __builder.AddMarkupContent(50, "<img class=\"cash-icon bill-icon\" src=\"images/newDesign/bill-icon.png\" srcset=\"images/newDesign/bill-icon.png 1x, images/newDesign/bill-icon-2x.png 2x\" b-ywgt66uknm>");
                        }
                    }
                    __builder.CloseElement();
                    __builder.AddMarkupContent(51, "\n                            ");
                    __builder.OpenElement(52, "div");
                    __builder.AddAttribute(53, "class", "payment-available-cash-texts");
                    __builder.AddAttribute(54, "b-ywgt66uknm");
                    // The texts are a second pass over the same list, so the n-th text belongs to
                    // the n-th icon. Keep both loops over the same list in the same order.
                    foreach (PaymentMeanVM ele in PaymentMeanVMs)
                    {
                        // A single-value mean shows one amount. A range fills "payment.cashlimit"
                        // with min as {0} and max as {1}, for example 0.10 and 2.00 for a coin
                        // slot.
                        if (ele.MinAmount == ele.MaxAmount)
                        {
                            __builder.OpenElement(55, "span");
                            __builder.AddAttribute(56, "b-ywgt66uknm");
                            __builder.AddContent(57, $"{GUIService.GetFormattedAmount(ele.MinAmount)}");
                            __builder.CloseElement();
                        }
                        else
                        {
                            __builder.OpenElement(58, "span");
                            __builder.AddAttribute(59, "b-ywgt66uknm");
                            __builder.AddContent(60, string.Format(GetString("payment.cashlimit"), GUIService.GetFormattedAmount(ele.MinAmount), GUIService.GetFormattedAmount(ele.MaxAmount)));
                            __builder.CloseElement();
                        }
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(61, "\n\n            ");
            __builder.OpenElement(62, "div");
            __builder.AddAttribute(63, "class", "payment-body-conainer");
            __builder.AddAttribute(64, "b-ywgt66uknm");
            __builder.OpenElement(65, "div");
            __builder.AddAttribute(66, "class", "order-details");
            __builder.AddAttribute(67, "b-ywgt66uknm");
            __builder.OpenElement(68, "span");
            __builder.AddAttribute(69, "class", "details-title");
            __builder.AddAttribute(70, "b-ywgt66uknm");
            __builder.AddContent(71, GetString("payment.orderdetail"));
            __builder.AddContent(72, " :");
            __builder.CloseElement();
            __builder.AddMarkupContent(73, "\n                    ");
            __builder.OpenElement(74, "span");
            __builder.AddAttribute(75, "style", "font-family:Roboto;font-size:25px;color:rgba(56,52,50,1);");
            __builder.AddAttribute(76, "b-ywgt66uknm");
            // Basket.Machine is cast to Machine here and in the lines below. A basket holding
            // another type throws InvalidCastException while rendering.
            __builder.AddContent(77, ((draveza.model.configuration.Machines.Machine)Basket.Machine).Type == MachineType.Dryer ? $"{GetString("payment.dryer")} {((draveza.model.configuration.Machines.Machine)Basket.Machine).Model}" : $"{GetString("payment.washer")} {((draveza.model.configuration.Machines.Machine)Basket.Machine).Model}");
            __builder.AddMarkupContent(78, "\n                        <br b-ywgt66uknm>");
            if (((draveza.model.configuration.Machines.Machine)Basket.Machine).Type == MachineType.Dryer)
            {
                // A dryer temperature is a key suffix, shown through
                // "drychoosetemperature.<value>". A washer temperature is shown as the number
                // itself followed by °C. An empty temperature prints nothing, but the line break
                // is still emitted.
                __builder.AddContent(79, string.IsNullOrEmpty(Context.CurrentTransaction.Temperature) ? "" : ($"{GetString("payment.temperature")} : {GetString("drychoosetemperature." + Context.CurrentTransaction.Temperature)}"));
                __builder.AddMarkupContent(80, "<br b-ywgt66uknm>");
            }
            else
            {
                __builder.AddContent(81, string.IsNullOrEmpty(Context.CurrentTransaction.Temperature) ? "" : ($"{GetString("payment.temperature")} : {Context.CurrentTransaction.Temperature} °C"));
                __builder.AddMarkupContent(82, "<br b-ywgt66uknm>");
            }
            // The options label appears only when there is at least one add-on. A dryer labels it
            // as duration, any other machine as options.
            if (BasketAddons.Count > 0)
            {
                __builder.OpenElement(83, "span");
                __builder.AddAttribute(84, "b-ywgt66uknm");
                __builder.AddContent(85, $"{(((draveza.model.configuration.Machines.Machine)Basket.Machine).Type == MachineType.Dryer ? GetString("payment.duration") : GetString("payment.options"))} : ");
                __builder.CloseElement();
                if (((draveza.model.configuration.Machines.Machine)Basket.Machine).Type == MachineType.Dryer)
                {
                    foreach (var element in BasketAddons)
                    {
                        // Dryer add-on names are durations, so each gets the localized minutes
                        // suffix. For example, add-ons "30" and "15" render as "30 <min>, 15
                        // <min>".
                        var addon = $"{element.Name} {GetString("drychooseduration.min")}";
                        var index = BasketAddons.IndexOf(element);
                        __builder.AddContent(86, $"{addon}");
                        // The separator depends on equality with BasketAddons.Last(), not on
                        // position. Any entry equal to the last one gets no trailing comma.
                        __builder.AddContent(87, (BasketAddons[index] == BasketAddons.Last()) ? "" : ", ");
                    }
                }
                else
                {
                    foreach (var element in BasketAddons)
                    {
                        // Washer options are looked up as "payment.<name in lower case>". When
                        // that lookup is blank, the raw name is shown followed by a space.
                        var addon = GetString($"payment.{element.Name.ToLower()}");
                        var index = BasketAddons.IndexOf(element);
                        if(string.IsNullOrWhiteSpace(addon))
                        {
                            __builder.AddContent(88, $"{element.Name} ");
                            __builder.AddContent(89, (BasketAddons[index] == BasketAddons.Last()) ? "" : ", ");
                        }
                        else
                        {
                            __builder.AddContent(90, $"{addon}");
                            __builder.AddContent(91, (BasketAddons[index] == BasketAddons.Last()) ? "" : ", ");
                        }
                    }
                }
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(92, "\n\n                ");
            __builder.OpenElement(93, "div");
            __builder.AddAttribute(94, "class", "total");
            __builder.AddAttribute(95, "b-ywgt66uknm");
            __builder.OpenElement(96, "span");
            __builder.AddAttribute(97, "b-ywgt66uknm");
            __builder.AddContent(98, GUIService.GetFormattedAmount(basketAmount));
            __builder.CloseElement();
            __builder.CloseElement();
            // The popup stays up while paying and after a refusal, and its OnBeginningPayment
            // starts BeginPayment again.
            if (ScopedGUIService.IsPaying || IsPaymentRefused)
            {
                __builder.OpenComponent<PaymentPopup>(99);
                __builder.AddAttribute(100, "OnBeginningPayment", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, (global::System.Func<System.Threading.Tasks.Task>)(() => BeginPayment()))));
                __builder.AddAttribute(101, "BasketAmount", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>(basketAmount));
                __builder.CloseComponent();
            }
            __builder.OpenElement(102, "div");
            __builder.AddAttribute(103, "class", "center-content");
            __builder.AddAttribute(104, "style", centerPaymentPositionInheritFromParent);
            __builder.AddAttribute(105, "b-ywgt66uknm");
            // The promo tile exists only when the configuration enables it. It shows "- amount"
            // only when a code was added and the basket carries a promotion value; otherwise it
            // shows the prompt. Tapping it calls ApplyPromoCode in both states.
            if (UiConfiguration.Value.DisplayPromoCode)
            {
                __builder.OpenElement(106, "div");
                __builder.AddAttribute(107, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (global::System.Action)(() => ApplyPromoCode())));
                __builder.AddAttribute(108, "class", $"promo-code-content {(PromoCodeAdded && Basket.PromotionValue.HasValue ? "promo-code-added" : "promo-code")}");
                __builder.AddAttribute(109, "b-ywgt66uknm");
                __builder.OpenElement(110, "span");
                __builder.AddAttribute(111, "b-ywgt66uknm");
                __builder.AddContent(112, (PromoCodeAdded && Basket.PromotionValue.HasValue) ? "- " + GUIService.GetFormattedAmount(Basket.PromotionValue.Value) : GetString("inputpromocode.title_ask"));
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.OpenElement(113, "div");
            __builder.AddAttribute(114, "class", "controls");
            __builder.AddAttribute(115, "b-ywgt66uknm");
            __builder.OpenElement(116, "div");
            __builder.AddAttribute(117, "class", "payment-btn flash-pay flash-left");
            __builder.AddAttribute(118, "b-ywgt66uknm");
            __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(119);
            __builder.AddAttribute(120, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString("payment.pay")));
            __builder.AddAttribute(121, "Style", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(122, "Color", "font");
            __builder.AddAttribute(123, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (global::System.Func<System.Threading.Tasks.Task>)(() => BeginPayment()))));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(124, "\n\n                        ");
            __builder.OpenElement(125, "div");
            __builder.AddAttribute(126, "class", "payment-btn payment-receipt-btn flash-pay flash-right");
            __builder.AddAttribute(127, "b-ywgt66uknm");
            __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(128);
            __builder.AddAttribute(129, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString("payment.paywithreceipt")));
            __builder.AddAttribute(130, "Style", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(131, "Color", "primary");
            __builder.AddAttribute(132, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (global::System.Action)(() => {
                // Only sets the flag. The re-render that follows the click takes the receipt
                // branch near the top of this method and replaces the page with
                // ChooseTicketGeneration.
                PayeWithReceipt = true;
            }
            ))));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
