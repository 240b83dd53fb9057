using BlazorAnimate;
using Microsoft.AspNetCore.Components;
using System.Globalization;
using System;
using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared
{
    /// <summary>
    /// Page frame shared by kiosk steps. Body goes in fixed containers, with the popups, language
    /// button, hotline button, back button and inactivity warning over it, each shown only when its
    /// flag holds.
    /// </summary>
    public class StepLayout : StepLayoutBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // InvariantCulture keeps the decimal point a dot whatever language is selected. For
            // example, 12.5 gives "--main-content-bottom-padding:12.5%;" and not "12,5%", which
            // CSS would not read.
            string style = "--main-content-bottom-padding:" + ScopedGUIService.MainContentBottomPaddingPercent.ToString(System.Globalization.CultureInfo.InvariantCulture) + "%;";
            // When padding is off, this is empty and the style just ends in a space.
            string style_padding = ScopedGUIService.IsApplyPadding ? "padding: 2.7%" : "";
            string var_style = style + " " + style_padding;

            Microsoft.AspNetCore.Components.RenderFragment var_body = Body;
            __builder.OpenElement(0, "div");
            // Returning false from the context menu handler blocks the browser's right-click or
            // long-press menu on the page.
            __builder.AddAttribute(1, "oncontextmenu", "return false;");
            __builder.AddAttribute(2, "id", "screen");
            __builder.AddAttribute(3, "class", "page");
            // A click anywhere on the page restarts the inactivity timer. Clicks on
            // CustomerServiceBtn never get here because that button stops propagation.
            __builder.AddAttribute(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ResetTimeout()));
            __builder.AddAttribute(5, "style", var_style);
            // The popup comes before page-content. Its own CustomerServiceBtn is drawn in the open
            // state and closes the popup by clearing the flag.
            if (CustomerServicePopupOn)
            {
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "customerServicePopup");
                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "textCustomerServicePopup");
                __builder.AddContent(10, GetString("index.customersupport"));
                __builder.AddMarkupContent(11, "<br>\n                ");
                __builder.AddContent(12, string.Format(UiCOnfiguration.Value.HotlineNumber));
                __builder.AddMarkupContent(13, "<br>\n                ");
                __builder.AddContent(14, GetString("index.freeNumberText"));
                __builder.CloseElement();
                __builder.AddMarkupContent(15, "\n            ");
                __builder.OpenComponent(16, typeof(ServiceUI.Components.Shared.Common.CustomerServiceBtn));
                // The callback is created with this layout as receiver, so clearing the flag also
                // re-renders the layout and the popup goes away.
                __builder.AddAttribute(17, "Show", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => { CustomerServicePopupOn = false; })));
                __builder.AddAttribute(18, "Open", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(true));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.OpenElement(19, "div");
            __builder.AddAttribute(20, "class", "page-content");
            __builder.OpenElement(21, "div");
            __builder.AddAttribute(22, "class", "fit-container");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "body-container");
            __builder.AddContent(25, var_body);
            __builder.CloseElement();
            if (ScopedGUIService.ShowLogoGalvaRio)
            {
                __builder.OpenElement(26, "div");
                __builder.AddAttribute(27, "class", "galvario-btn");
                __builder.OpenComponent(28, typeof(ServiceUI.Components.Shared.Common.LogoGalvaRio));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            if (DisplayLanguages)
            {
                // This flag is read through the type, not through this instance, so every layout
                // sees the same value.
                if (ServiceUIComponentBase.LanguagesPopupIsOpen)
                {
                    __builder.OpenElement(29, "div");
                    __builder.OpenComponent(30, typeof(ServiceUI.Components.Other.LanguagesPopup));
                    // Back here and OnclickFunc on the button both call ShowOrHideLanguagesPopup,
                    // so one handler both opens and closes the popup.
                    __builder.AddAttribute(31, "Back", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShowOrHideLanguagesPopup)));
                    __builder.AddAttribute(32, "AvailableLanguages", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ScopedGUIService.AvailableLanguages));
                    __builder.AddAttribute(33, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(GetString("index.Chooselanguage")));
                    __builder.AddAttribute(34, "SelectedLanguage", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ScopedGUIService.SelectedLanguage));
                    __builder.AddAttribute(35, "ChangeLanguage", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Globalization.CultureInfo>(this, ChooseLanguage)));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(36, "div");
                    __builder.AddAttribute(37, "class", "language-btn");
                    __builder.OpenComponent(38, typeof(BlazorAnimate.Animate));
                    // The button slides up over 0.5 s inside the Animate wrapper.
                    __builder.AddAttribute(39, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(BlazorAnimate.Animations.SlideUp));
                    __builder.AddAttribute(40, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(System.TimeSpan.FromSeconds(0.5)));
                    __builder.AddAttribute(41, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.OpenComponent(42, typeof(ServiceUI.Components.Shared.Common.LanguagesBtn));
                        __builder2.AddAttribute(43, "SelectedLang", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ScopedGUIService.SelectedLanguage));
                        __builder2.AddAttribute(44, "OnclickFunc", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShowOrHideLanguagesPopup)));
                        __builder2.CloseComponent();
                    }
                    ));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }
            }
            // All four must hold: not loading, language popup closed, hotline enabled in
            // configuration, and the page not opting out.
            if (!ScopedGUIService.IsLoading && (ServiceUIComponentBase.LanguagesPopupIsOpen == false) && UiCOnfiguration.Value.DisplayHotline && DisplayCustomerService)
            {
                __builder.OpenComponent(45, typeof(ServiceUI.Components.Shared.Common.CustomerServiceBtn));
                __builder.AddAttribute(46, "Show", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShowCustomerServicePopupOn)));
                __builder.CloseComponent();
            }
            // The back button is also hidden while loading, whatever HideBackButton says.
            if (!HideBackButton && !ScopedGUIService.IsLoading)
            {
                __builder.OpenComponent(47, typeof(ServiceUI.Components.Shared.Common.GoBack));
                __builder.AddAttribute(48, "Back", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Back)));
                __builder.CloseComponent();
            }
            // This closes fit-container. The warning comes after it inside page-content, so it
            // follows all other controls in document order.
            __builder.CloseElement();
            // The warning stays up while showTimeoutWarning is set. Any click on the page calls
            // ResetTimeout.
            if (showTimeoutWarning)
            {
                __builder.OpenComponent(49, typeof(ServiceUI.Components.Shared.Common.StilltHere));
                __builder.AddAttribute(50, "TouchScreenText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(GetString("index.touchscreentocontinue")));
                __builder.AddAttribute(51, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(GetString("stilltHere.title")));
                __builder.AddAttribute(52, "Description", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(GetString("global.cancelwarning")));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
