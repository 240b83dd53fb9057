using System;
using System.Threading.Tasks;
using BlazorAnimate;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;

namespace ServiceUI.Components.Wash
{
    [Layout(typeof(StepLayout))]
    [Route("/washoneclick")]
    public class WashOneClick : WashOneClickBase
    {
        private const string IllustrationMarkup = "<img class=\"page-illustration\" src=\"images/newDesign/CHOIX_PARCOURS.png\">";

        private const string WashIconMarkup = "<svg class=\"wash-icon\" viewBox=\"80.133 127.796 141 90.418\"><path d=\"m 218.36906,127.86593 c -1.86772,-0.38098 -3.68716,0.82773 -4.06549,2.69495 l -3.23457,15.94577 c -2.24341,-1.54725 -5.57402,-2.98678 -10.20674,-2.98678 -6.42458,0 -9.44531,2.7565 -12.36684,5.42225 -2.91035,2.65569 -5.6605,5.16439 -12.33604,5.16439 -6.39859,0 -8.7879,-2.13993 -11.55342,-4.61786 -2.87749,-2.57715 -6.13805,-5.49814 -13.85573,-5.49814 h -0.47011 c -7.71713,0 -10.97824,2.92099 -13.85518,5.49814 -2.76605,2.47793 -5.15536,4.61786 -11.55342,4.61786 -6.67607,0 -9.42569,-2.5087 -12.33658,-5.16439 -2.92099,-2.66575 -5.94172,-5.42225 -12.36631,-5.42225 -4.493696,0 -7.760106,1.35464 -10.000326,2.84774 l -3.205925,-15.80673 c -0.378318,-1.86773 -2.204139,-3.07381 -4.065498,-2.69495 -1.866676,0.37885 -3.073273,2.19883 -2.69442,4.0655 l 16.939064,83.51898 c 0.325791,1.60824 1.739334,2.76337 3.379955,2.76337 h 48.3467 3.52959 48.34669 c 1.64064,0 3.05417,-1.15513 3.37998,-2.76337 l 16.93905,-83.51898 c 0.37886,-1.86667 -0.82774,-3.68665 -2.69443,-4.0655 z m -20.44476,83.44999 h -45.52653 -3.52959 -45.52652 l -12.415123,-61.2123 c 1.674591,-1.43104 4.628471,-3.13482 9.242093,-3.13482 5.08746,0 7.38285,2.09536 10.04171,4.52076 3.11626,2.84352 6.64797,6.06589 14.66118,6.06589 7.71767,0 10.97824,-2.92044 13.8552,-5.49814 2.76603,-2.47793 5.15483,-4.61786 11.5534,-4.61786 h 0.47011 c 6.39859,0 8.7879,2.13993 11.55395,4.61838 2.87749,2.57718 6.13753,5.49762 13.8552,5.49762 8.0132,0 11.54492,-3.22237 14.66118,-6.06589 2.65832,-2.4254 4.95425,-4.52076 10.0417,-4.52076 4.79774,0 7.80734,1.84385 9.44266,3.30619 z\"></path></svg>";

        /// <summary>
        /// While loading, only the loader renders; the early return keeps the page and its program
        /// list from rendering until loading ends.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsLoading)
            {
                builder.OpenComponent<Loader>(0);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "wash-one-click");
            builder.AddMarkupContent(3, IllustrationMarkup);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "main-content");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "title");
            builder.OpenElement(8, "span");
            builder.AddContent(9, GetString("wash.oneClickCycle"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "controls");

            builder.OpenComponent<Animate>(12);
            builder.AddAttribute(13, "Animation", Animations.ZoomOutUp);
            builder.AddAttribute(14, "Duration", (TimeSpan?)TimeSpan.FromSeconds(0.8));
            // The program list renders inside the animation as its own fragment, so its sequence
            // numbers start again at 0, apart from this method's.
            builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildPrograms);
            builder.CloseComponent();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "btn-cycle-options");
            builder.OpenComponent<DravezaButton>(18);
            builder.AddAttribute(19, "Text", GetString("wash.moreOptions"));
            builder.AddAttribute(20, "Color", "primary");
            builder.AddAttribute(21, "Style", ButtonStyle.Filled);
            builder.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(MoreOptions)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenComponent<PerimeterAndSpiral>(23);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildPrograms(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "programs");

            // One tile per program for every machine; a machine with no programs adds no tiles.
            foreach (var machineProg in OneClickPrograms)
            {
                foreach (var prog in machineProg.Value)
                {
                    var machine = machineProg.Key;
                    var available = IsProgramAvailable(machine, prog);

                    // Every pass of the loop reuses the same sequence numbers, which the renderer
                    // allows; keep them literal constants so diffing matches tiles.
                    builder.OpenElement(2, "div");
                    builder.AddAttribute(3, "class", "one-click-prg");
                    // Each iteration's own prog and machine are captured, so a tap selects that
                    // tile's cycle. The handler is attached to unavailable tiles too.
                    builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await SelectPrg(prog, machine)));
                    // Unavailable tiles are dimmed to a quarter opacity; available ones get an
                    // empty style.
                    builder.AddAttribute(5, "style", available ? "" : "opacity:0.25;");

                    builder.OpenElement(6, "div");
                    builder.AddAttribute(7, "class", "prg-icon");
                    builder.AddMarkupContent(8, WashIconMarkup);
                    builder.OpenElement(9, "span");
                    builder.AddAttribute(10, "class", "wash-temp");
                    // A temperature of "0" shows the localized cold label; any other value gets a
                    // unit, so "40" becomes "40°C".
                    builder.AddContent(11, (prog.Temperature == "0") ? GetString("washchoosetemperature.cold") : prog.Temperature + "°C");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "prg-title");
                    builder.OpenElement(14, "span");
                    builder.AddAttribute(15, "class", "model");
                    // The trailing " - " separates the model from the price span that follows.
                    builder.AddContent(16, machine.Model + " - ");
                    builder.CloseElement();
                    builder.OpenElement(17, "span");
                    builder.AddAttribute(18, "class", "price");
                    // A null formatted amount renders as empty text.
                    builder.AddContent(19, GUIService.GetFormattedAmount(prog.GetFullPrice(machine.Type)) ?? "");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "class", "machine-name");
                    // The two branches use different sequence numbers (22 and 24), so the diff
                    // treats them as different elements when availability changes.
                    if (available)
                    {
                        builder.OpenElement(22, "span");
                        builder.AddContent(23, GetString("wash.machineNumber") + machine.Id);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(24, "span");
                        builder.AddContent(25, GetString("washchooseweight.unavailable"));
                        builder.CloseElement();
                    }
                    builder.CloseElement();

                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }
    }
}
