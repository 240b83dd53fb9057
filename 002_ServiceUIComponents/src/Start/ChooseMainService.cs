using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using ServiceUI.Components.Shared;
using ServiceUI.Models;

namespace ServiceUI.Components.Start
{
    /// <summary>
    /// Page where the customer picks washing or drying, reached at /choosemainservice. Each
    /// sequence number passed to the builder must stay fixed for its position in the tree, because
    /// Blazor diffs renders by these numbers. Reusing or reordering them across branches breaks
    /// updates.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/choosemainservice")]
    public class ChooseMainService : ChooseMainServiceBase
    {
        /// <summary>
        /// Renders in priority order. The loader shows while loading. Next, the fidelity screen
        /// shows when the user's fidelity data is not loaded and the app prompt is enabled.
        /// Otherwise the service choice renders, with any open pop-up above it.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            if (IsLoading)
            {
                builder.OpenComponent<ServiceUI.Components.Shared.Common.Loader>(0);
                builder.CloseComponent();
            }
            else
            {
            // The fidelity screen replaces the whole page. Its Ignore callback runs SkipApp, which
            // lets the user leave without loading fidelity data.
            if (!FidelityService.UserFidelityLoaded && UiCOnfiguration.Value.DisplayMyRevApp)
            {
                builder.OpenComponent(1, typeof(ServiceUI.Components.Other.Fidelity));
                builder.AddAttribute(2, "Ignore", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, 
SkipApp)));
                builder.CloseComponent();
            }
            else
            { 
                // Pop-ups are emitted before the page div, so they come first in the DOM. Both
                // pop-ups share the same backdrop and message classes, so if both flags are set,
                // both render on top of each other.
                if (IsShowCreaseRemovalMessage)
                {
                builder.AddMarkupContent(3, "<div class=\"dryer-crease-removal-bg\"></div>\r\n            ");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "dryer-crease-removal-message");
                builder.AddMarkupContent(6, "<img class=\"dryer-crease-removal-bulb-img-vertical\" src=\"images/newDesign/straight light bulb.png\">\r\n                ");
                builder.OpenElement(7, "img");
                builder.AddAttribute(8, "class", "dryer-crease-removal-bulb-img-close");
                builder.AddAttribute(9, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => 
                {
                    await HideCreaseRemovalMessage();
                }
                ));
                builder.AddAttribute(10, "src", "images/newDesign/red cross.png");
                builder.CloseElement();
                builder.AddMarkupContent(11, "\r\n                ");
                builder.OpenElement(12, "span");
                builder.AddAttribute(13, "class", "dryer-crease-removal-bulb-img-content");
                builder.AddContent(14, GetString("choosemainservice.creaseremoval"));
                builder.AddMarkupContent(15, "\r\n                    <br>\r\n                    <br>\r\n                    ");
                // The dryer pop-up inserts the hotline exactly as configured, unlike the washer
                // pop-up below, which adds a prefix.
                builder.AddContent(16, FormatIfContainsPlaceholder(GetString("choosemainservice.creaseremoval2"),
                        string.Format(UiCOnfiguration.Value.HotlineNumber)));
                builder.AddMarkupContent(17, "\r\n                    <br>");
                builder.CloseElement();
                builder.CloseElement();
                }
                if (IsShowCreaseRemovalWasherMessage)
                {
                builder.AddMarkupContent(18, "<div class=\"dryer-crease-removal-bg\"></div>\r\n            ");
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "dryer-crease-removal-message");
                builder.AddMarkupContent(21, "<img class=\"dryer-crease-removal-bulb-img-vertical\" src=\"images/newDesign/straight light bulb.png\">\r\n                ");
                builder.OpenElement(22, "img");
                builder.AddAttribute(23, "class", "dryer-crease-removal-bulb-img-close");
                builder.AddAttribute(24, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => 
                {
                    await HideCreaseRemovalWasherMessage();
                }
                ));
                builder.AddAttribute(25, "src", "images/newDesign/red cross.png");
                builder.CloseElement();
                builder.AddMarkupContent(26, "\r\n                ");
                builder.OpenElement(27, "span");
                builder.AddAttribute(28, "class", "dryer-crease-removal-bulb-img-content");
                builder.AddContent(29, GetString("cleaning.cycle.information.1"));
                builder.AddMarkupContent(30, "\r\n                    <br>\r\n                    <br>\r\n                    ");
                // Built from "+", the country prefix, a space and the hotline. For example, prefix
                // "33" and hotline "123456789" give "+33 123456789".
                builder.AddContent(31, FormatIfContainsPlaceholder(GetString("cleaning.cycle.information.2"),
                        string.Format("+" + LocalizationInformation.Value.PhonePrefix + " " + UiCOnfiguration.Value.HotlineNumber)));
                builder.AddMarkupContent(32, "\r\n                    <br>");
                builder.CloseElement();
                builder.CloseElement();
                }

                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "id", "choosemainservicePage");
                builder.AddAttribute(35, "onkeydown", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, KeyDown));
                // tabindex 0 makes the div focusable. Without it the browser never sends keydown
                // to this div, and KeyDown would not fire.
                builder.AddAttribute(36, "tabindex", "0");
                // MainPage is assigned only once the element has rendered, so it holds no usable
                // reference before the first render completes.
                builder.AddElementReferenceCapture(37, (__value) => {
                                MainPage = __value;
                }
                );
                builder.AddMarkupContent(38, "<img id=\"CHOIX_PARCOURS\" src=\"images/newDesign/CHOIX_PARCOURS.png\">\r\n\r\n            ");
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "core");
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "id", "choosemainservice_title");
                builder.OpenElement(43, "span");
                   builder.AddContent(44, GetString("choosemainservice.title"));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(45, "\r\n\r\n                ");
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "ui-elem main-services");
                 // The washer info bulb depends on IsAnyWasherBlubAvailable, not on whether a
                 // washer can be chosen.
                 if (IsAnyWasherBlubAvailable)
                {
                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "style", "position:absolute;right:0");
                    builder.OpenElement(50, "img");
                    builder.AddAttribute(51, "class", "dryer-crease-removal-bulb-img");
                    builder.AddAttribute(52, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => 
                    {
                        await ShowCreaseRemovalWasherMessage();
                    }
                    ));
                    builder.AddAttribute(53, "src", "images/newDesign/inclined light bulb.png");
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "ui-elem main-service-container");
                    // Unavailable washing is only dimmed to a quarter opacity. The click handler
                    // is still attached, so ChooseService receives Wash either way.
                    builder.AddAttribute(56, "style", !IsAnyWasherAvailable ? "opacity:0.25;" : "");
                    // Both service tiles slide in from the right over half a second.
                    builder.OpenComponent(57, typeof(BlazorAnimate.Animate));
                    builder.AddAttribute(58, "Class", "main-service-anim");
                    builder.AddAttribute(59, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.SlideRight));
                    builder.AddAttribute(60, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>((System.Nullable<TimeSpan>)TimeSpan.FromSeconds(0.5)));
                    builder.AddAttribute(61, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.OpenElement(62, "div");
                        __builder2.AddAttribute(63, "class", "main-service wash");
                        __builder2.AddAttribute(64, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => 
                        {
                            await ChooseService(ServiceType.Wash);
                        }
                        ));
                        __builder2.AddMarkupContent(65, "<div class=\"service-icon\"><div class=\"washer-icon\"><svg class=\"Trac_412\" viewBox=\"122.374 185.776 69.794 46.916\"><path id=\"Trac_412\" d=\"M 186.3224792480469 207.5589141845703 C 184.3995056152344 206.8378753662109 182.9916381835938 205.1663665771484 182.60791015625 203.1488494873047 C 172.7564086914062 198.7348327636719 167.1094665527344 208.5902862548828 151.2198181152344 190.8038330078125 C 140.1828308105469 178.4509124755859 127.7666549682617 192.3845062255859 122.396354675293 195.2771148681641 C 121.7441940307617 214.1076965332031 135.6603698730469 230.2833251953125 154.377197265625 232.4504547119141 C 155.7570495605469 232.6117095947266 157.1451416015625 232.6922149658203 158.5343627929688 232.6914978027344 C 173.3914489746094 232.6914978027344 186.7391052246094 223.5906372070312 192.1685485839844 209.7541809082031 L 186.3224792480469 207.5589141845703 Z M 143.205810546875 211.1746826171875 C 141.2416381835938 211.1746826171875 139.6493225097656 209.5823822021484 139.6493225097656 207.6181793212891 C 139.6493225097656 205.6539764404297 141.2416381835938 204.0616912841797 143.2058410644531 204.0616912841797 C 145.1700439453125 204.0616912841797 146.7623291015625 205.6539764404297 146.7623291015625 207.6181793212891 C 146.7623291015625 209.5823822021484 145.1700439453125 211.1746826171875 143.205810546875 211.1746826171875 Z M 154.377197265625 223.0099334716797 C 153.2859497070312 223.0099334716797 152.4013671875 222.1253356933594 152.4013671875 221.0341033935547 C 152.4013671875 219.94287109375 153.2859497070312 219.0582885742188 154.377197265625 219.0582885742188 C 155.4684143066406 219.0582885742188 156.3530578613281 219.94287109375 156.3530578613281 221.0341033935547 C 156.3530578613281 222.1253356933594 155.4684143066406 223.0099334716797 154.377197265625 223.0099334716797 Z M 166.485107421875 211.4355163574219 C 165.6863098144531 211.4355163574219 165.0387878417969 210.7879638671875 165.0387878417969 209.9891967773438 C 165.0387878417969 209.1904144287109 165.6863098144531 208.5428924560547 166.485107421875 208.5428924560547 C 167.2838745117188 208.5428924560547 167.9314270019531 209.1904144287109 167.9314270019531 209.9891967773438 C 167.9314270019531 210.7879638671875 167.2838745117188 211.4355163574219 166.485107421875 211.4355163574219 Z\"></path></svg>\r\n                                        <svg class=\"Ellipse_8\"><ellipse id=\"Ellipse_8\" rx=\"50%\" ry=\"50%\" cx=\"50%\" cy=\"50%\"></ellipse></svg>\r\n                                        <svg class=\"Trac_1016\" viewBox=\"122.702 121.502 69.794 72.299\"><path id=\"Trac_1016\" d=\"M 186.6507873535156 168.6840057373047 C 184.3457794189453 167.8199768066406 182.8215637207031 165.6132507324219 182.8294982910156 163.1516571044922 L 182.8294982910156 152.1581268310547 C 182.8215637207031 149.696533203125 184.3457794189453 147.4898071289062 186.6507873535156 146.6257781982422 L 192.4913482666016 144.4365539550781 C 186.0206298828125 127.9636459350586 168.5738677978516 118.5987014770508 151.2690277099609 122.3095779418945 C 133.9642181396484 126.0204544067383 121.8913726806641 141.7156372070312 122.7440032958984 159.393310546875 C 123.5966033935547 177.0710144042969 137.1238555908203 191.5314636230469 154.7054901123047 193.5597381591797 C 156.0866546630859 193.7209930419922 157.4760437011719 193.8014984130859 158.8666076660156 193.80078125 C 173.7273254394531 193.7948760986328 187.0693969726562 184.6921539306641 192.4953002929688 170.8574066162109 L 186.6507873535156 168.6840057373047 Z\"></path></svg></div></div>\r\n\r\n                                <div class=\"counter-weight icon-width\"></div>\r\n\r\n                                ");
                        __builder2.OpenElement(66, "div");
                        __builder2.AddAttribute(67, "class", "text-container");
                        __builder2.OpenElement(68, "div");
                        __builder2.AddAttribute(69, "class", "service-title");
                        __builder2.OpenElement(70, "span");
                        __builder2.AddContent(71, GetString("choosemainservice.wash"));
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(72, "\r\n\r\n                                <div class=\"counter-weight\"></div>");
                        __builder2.CloseElement();
                    }
                    ));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.AddMarkupContent(73, "\r\n\r\n                    ");
                    builder.OpenElement(74, "div");
                    builder.AddAttribute(75, "class", "ui-elem main-service-container");
                    builder.OpenComponent(77, typeof(BlazorAnimate.Animate));
                    builder.AddAttribute(78, "Class", "main-service-anim");
                    builder.AddAttribute(79, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.SlideRight));
                    builder.AddAttribute(80, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>((System.Nullable<TimeSpan>)TimeSpan.FromSeconds(0.5)));
                    builder.AddAttribute(81, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                         // The dryer bulb appears only when every dryer is in crease removal, and
                         // tapping it opens the crease-removal explanation.
                         if (IsAllDryerInCreaseRemoval)
                        {
                        __builder2.OpenElement(82, "div");
                        __builder2.OpenElement(83, "img");
                        __builder2.AddAttribute(84, "class", "dryer-crease-removal-bulb-img");
                        __builder2.AddAttribute(85, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => 
                        {
                            await ShowCreaseRemovalMessage();
                        }
                        ));
                        __builder2.AddAttribute(86, "src", "images/newDesign/inclined light bulb.png");
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                        }

                        __builder2.OpenElement(87, "div");
                        __builder2.AddAttribute(88, "class", "main-service dry");
                        // Dryer dimming sits on the tile, not the container, so the crease-removal
                        // bulb keeps full opacity. As with washing, a tap still reaches
                        // ChooseService.
                        __builder2.AddAttribute(89, "style", !IsAnyDryerAvailable ? "opacity:0.25;" : "");
                        __builder2.AddAttribute(90, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => 
                        {
                            await ChooseService(ServiceType.Dry);
                        }
                        ));
                        __builder2.OpenElement(91, "div");
                        __builder2.AddAttribute(92, "class", "service-icon dryer-icon");
                        __builder2.OpenComponent(93, typeof(ServiceUI.Components.Shared.Common.DryerIcon));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(94, "\r\n\r\n                                <div class=\"counter-weight icon-width\"></div>\r\n\r\n                                ");
                        __builder2.OpenElement(95, "div");
                        __builder2.AddAttribute(96, "class", "text-container");
                        __builder2.OpenElement(97, "div");
                        __builder2.AddAttribute(98, "class", "service-title");
                        __builder2.OpenElement(99, "span");
                        __builder2.AddContent(100, GetString("choosemainservice.dry"));
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(101, "\r\n\r\n                                <div class=\"counter-weight\"></div>");
                        __builder2.CloseElement();
                    }
                    ));
                    builder.CloseComponent();
                    builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            }
        }
    }
}
