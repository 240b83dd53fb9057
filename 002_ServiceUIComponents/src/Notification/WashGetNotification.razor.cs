using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Models.Order;
using System;
using System.Threading.Tasks;
using static Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers;

namespace ServiceUI.Components.Notification
{
    /// <summary>
    /// Page at "/washgetnotification", drawn inside StepLayout as step 4 of the step indicator.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/washgetnotification")]
    public class WashGetNotification : WashGetNotificationBase
    {
        #region methods    

        //calls the Razor component and inserts the result into the RenderTree
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // While IsLoading is true, only the Loader is rendered. Nothing below it is evaluated,
            // including SavedPrice and Basket.
            if (IsLoading)
            {
                #region [Rendering] Loader
                __builder.OpenComponent<Loader>(0);
                __builder.CloseComponent();
                #endregion
            }
            else
            {
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "class", "wash-notifiction-content");

                __builder.AddMarkupContent(3, "<img class=\"wash-notifiction-top-image\" src=\"images/newDesign/ALERTE_SMS_5.png\">\n        ");

                __builder.AddMarkupContent(4, "<div class=\"wash-notifiction-top-email-bubble\"><svg class=\"wash-notifiction-top-email-bubble-elipse\"><ellipse class=\"wash-notifiction-top-email-bubble-elipse_95\" rx=\"53.068443298339844\" ry=\"53.068443298339844\" cx=\"53.068443298339844\" cy=\"53.068443298339844\"></ellipse></svg>\n            <div class=\"wash-notifiction-top-email-bubble-container\"><div class=\"wash-notifiction-top-email-bubble-container-email\"><svg class=\"wash-notifiction-top-email-bubble-path_1661\" viewBox=\"0 0 43.872 27.198\"><path class=\"wash-notifiction-top-email-bubble-path_1661_b\" d=\"M 0 1.2078883355779e-36 L -7.174462850046015e-31 27.19791221618652 L 43.87177276611328 27.19791221618652 L 43.87177276611328 1.795174046564479e-29 L 22.24291229248047 9.101499545874437e-30 L 0 1.2078883355779e-36 Z\"></path></svg>\n                    <svg class=\"wash-notifiction-top-email-bubble-path_1662\" viewBox=\"0 0 37.448 14.077\"><path class=\"wash-notifiction-top-email-bubble-path_1662_b\" d=\"M 37.44818496704102 14.07730579376221 L 18.76791000366211 7.679573430871188e-30 L 5.760242053492632e-30 14.07730579376221\"></path></svg>\n                    <svg class=\"wash-notifiction-top-email-bubble-line_138\" viewBox=\"0 0 15.171 10.455\"><path class=\"wash-notifiction-top-email-bubble-line_138_b\" d=\"M 15.17061424255371 0 L 0 10.45547676086426\"></path></svg>\n                    <svg class=\"wash-notifiction-top-email-bubble-line_139\" viewBox=\"0 0 15.171 10.455\"><path class=\"wash-notifiction-top-email-bubble-line_139_b\" d=\"M 0 0 L 15.17061424255371 10.45547676086426\"></path></svg></div>\n                <svg class=\"wash-notifiction-top-email-bubble-notif1\"><ellipse class=\"wash-notifiction-top-email-bubble-notif2\" rx=\"15.266266822814941\" ry=\"15.266266822814941\" cx=\"15.266266822814941\" cy=\"15.266266822814941\"></ellipse></svg>\n                <svg class=\"wash-notifiction-top-email-bubble-notif3\"><ellipse class=\"wash-notifiction-top-email-bubble-notif4\" rx=\"13.085371017456055\" ry=\"13.085371017456055\" cx=\"13.085371017456055\" cy=\"13.085371017456055\"></ellipse></svg>\n                <div class=\"wash-notifiction-top-email-bubble-number\"><span>1</span></div></div>\n            <svg class=\"wash-notifiction-top-email-bubble-lightning\" viewBox=\"0 0 30.273 31.962\"><path class=\"wash-notifiction-top-email-bubble-lightning-path\" d=\"M 13.81098747253418 0 L 9.492519304168836e-16 31.9615535736084 L 30.27300643920898 11.46738243103027 L 13.81098747253418 0 Z\"></path></svg></div>\n\n        ");

                #region [Rendering] Steps Indicator
                __builder.OpenComponent<StepIndicator>(7);
                // Unlike the dryer pages, which pass a fixed zero, this step shows the price
                // already kept in SavedPrice.
                __builder.AddAttribute(8, "Price", TypeCheck<string>(GUIService.GetFormattedAmount(SavedPrice.Value)));
                __builder.AddAttribute(9, "StepNumber", TypeCheck<int>(4));
                __builder.CloseComponent();
                #endregion

                __builder.AddMarkupContent(10, "\n        ");

                #region [Rendering] Sprial and Perimeter
                __builder.OpenComponent<PerimeterAndSpiral>(11);
                __builder.CloseComponent();
                #endregion

                __builder.AddMarkupContent(12, "\n        ");

                __builder.OpenElement(13, "div");
                __builder.AddAttribute(14, "class", "wash-notifiction-body-container");
                __builder.OpenElement(15, "div");
                __builder.AddAttribute(16, "class", "wash-notifiction-body-title");
                __builder.OpenElement(17, "span");
                __builder.AddContent(18, GetString("washgetnotification.title"));
                __builder.CloseElement();
                __builder.CloseElement();
                // The two branches use different sequence ranges (19–47 and 48–58). This lets
                // Blazor's diff treat the question and the phone entry as different content and
                // replace one with the other when EnterPhoneNumber changes.
                if (!EnterPhoneNumber)
                {
                    __builder.OpenElement(19, "div");
                    __builder.AddAttribute(20, "class", "wash-notifiction-body-ask-container");
                    __builder.OpenElement(21, "div");
                    __builder.AddAttribute(22, "class", "wash-notifiction-body-ask-text");
                    __builder.OpenElement(23, "span");
                    __builder.AddContent(24, GetString("washgetnotification.ask"));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(25, "<br>\n                        ");
                    __builder.OpenElement(26, "span");
                    __builder.AddAttribute(27, "class", "wash-notifiction-body-ask-text-detail");
                    // The localized "washgetnotification.details" text gets NotificationDelay as
                    // its only argument, {0}. With a delay of 10, a text containing "{0} minutes"
                    // shows "10 minutes". A placeholder of {1} or higher in that text makes
                    // string.Format throw a FormatException.
                    __builder.AddContent(28, string.Format(GetString("washgetnotification.details"), UiConfiguration.Value.NotificationDelay));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();

                    __builder.OpenElement(29, "div");
                    __builder.AddAttribute(30, "class", "wash-notifiction-action-container");
                    __builder.OpenElement(31, "div");
                    __builder.AddAttribute(32, "class", "wash-notifiction-action-button");

                    #region [Rendering] DravezaButton for Cancellation
                    __builder.OpenComponent<DravezaButton>(33);
                    __builder.AddAttribute(34, "id", "wash-notifiction-action-cancel");
                    __builder.AddAttribute(35, "Text", TypeCheck<string>(GetString("global.ignore")));
                    __builder.AddAttribute(36, "Style", TypeCheck<ButtonStyle>(ButtonStyle.Filled));
                    __builder.AddAttribute(37, "Color", "primary");
                    // Created with this component as receiver, so Blazor re-renders this page
                    // after IgnoreNotification completes.
                    __builder.AddAttribute(38, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, IgnoreNotification));
                    __builder.CloseComponent();
                    #endregion

                    __builder.CloseElement();

                    __builder.AddMarkupContent(39, "\n\n                    ");

                    __builder.OpenElement(40, "div");
                    __builder.AddAttribute(41, "class", "wash-notifiction-action-button");

                    #region [Rendering] DravezaButton for Acceptance
                    __builder.OpenComponent<DravezaButton>(42);
                    __builder.AddAttribute(43, "id", "wash-notifiction-action-ok");
                    __builder.AddAttribute(44, "Text", TypeCheck<string>(GetString("global.ok")));
                    __builder.AddAttribute(45, "Style", TypeCheck<ButtonStyle>(ButtonStyle.Filled));
                    __builder.AddAttribute(46, "Color", "font");
                    // Created with this component as receiver, so the page re-renders after
                    // EnterPhoneNumberNotification completes. This is how a change to
                    // EnterPhoneNumber reaches the screen.
                    __builder.AddAttribute(47, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, EnterPhoneNumberNotification));
                    __builder.CloseComponent();
                    #endregion

                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(48, "div");
                    __builder.AddAttribute(49, "class", "wash-notifiction-phone-number-component-container");

                    #region [Rendering] Animate
                    // Only the phone-entry branch is wrapped in the 0.4 s ZoomOutUp animation. The
                    // question branch appears without one.
                    __builder.OpenComponent<BlazorAnimate.Animate>(50);
                    __builder.AddAttribute(51, "Class", "animation");
                    __builder.AddAttribute(52, "Animation", TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.ZoomOutUp));
                    __builder.AddAttribute(53, "Duration", TypeCheck<TimeSpan?>(TimeSpan.FromSeconds(0.4)));
                    // The child content uses its own builder. Its sequence numbers continue from
                    // the outer ones so they stay unique within this component.
                    __builder.AddAttribute(54, "ChildContent",
                    (RenderFragment)((__builder2) =>
                    {
                        #region [Rendering] PhoneNumber
                        __builder2.OpenComponent<PhoneNumber>(55);
                        // Passed as a plain Func rather than an EventCallback, so Blazor does not
                        // re-render this page on its own after the handler runs.
                        __builder2.AddAttribute(56, "OnValidateAsync", (Func<string, Task>)OnPhoneNumberValidated);
                        // Prefilled from the Basket, so a number or country entered earlier is
                        // shown again.
                        __builder2.AddAttribute(57, "InitialValue", TypeCheck<string>(Basket.PhoneNumber));
                        __builder2.AddAttribute(58, "SelectedCountry", TypeCheck<CountryModel>(Basket.SelectedCountry));
                        __builder2.CloseComponent();
                        #endregion
                    }
                    ));
                    __builder.CloseComponent();
                    #endregion

                    __builder.CloseElement();
                }
                // Closes the body container opened at sequence 13.
                __builder.CloseElement();
                // Closes the outer content div opened at sequence 1. Opens and closes must stay
                // paired in this order.
                __builder.CloseElement();
            }
        }

        #endregion
    }
}
