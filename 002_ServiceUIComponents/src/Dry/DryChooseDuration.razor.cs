using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using System;
using static Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers;

namespace ServiceUI.Components.Dry
{
    /// <summary>
    /// Page at "/drychooseduration", drawn inside StepLayout as step 3.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/drychooseduration")]
    public class DryChooseDuration : DryChooseDurationBase
    {
        #region methods    

        //calls the Razor component and inserts the result into the RenderTree
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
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
                __builder.AddAttribute(2, "class", "dry-choose-duration-page-container");

                #region [Rendering] Sprial and Perimeter
                __builder.OpenComponent<PerimeterAndSpiral>(3);
                __builder.CloseComponent();
                #endregion

                __builder.AddMarkupContent(4, "\n        <img id=\"dry-choose-duration-image-top\" src=\"images/newDesign/CHOIX_TEMPS_dry.png\">\n\n        ");

                #region [Rendering] Steps Indicator
                __builder.OpenComponent<StepIndicator>(5);
                // Always formats 0.0m, so the indicator shows a zero amount at this step.
                __builder.AddAttribute(6, "Price", TypeCheck<string>(GUIService.GetFormattedAmount(0.0m)));
                __builder.AddAttribute(7, "StepNumber", TypeCheck<int>(3));
                __builder.CloseComponent();
                #endregion

                __builder.AddMarkupContent(8, "\n\n        ");

                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "class", "dry-choose-duration-body-container");

                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "id", "dry-choose-duration-title_");
                __builder.OpenElement(13, "span");
                __builder.AddContent(14, GetString("drychooseduration.title"));
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(15, "\n\n            ");

                __builder.OpenElement(16, "div");
                __builder.AddAttribute(17, "class", "dry-choose-duration-component-container");

                #region [Rendering] Animate
                __builder.OpenComponent<BlazorAnimate.Animate>(18);
                __builder.AddAttribute(19, "Class", "dry-choose-duration-animation");
                __builder.AddAttribute(20, "Animation", TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.ZoomOutUp));
                __builder.AddAttribute(21, "Duration", TypeCheck<TimeSpan?>(TimeSpan.FromSeconds(0.8)));
                __builder.AddAttribute(22, "ChildContent",
                    (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenElement(23, "div");

                    __builder2.AddAttribute(24, "class", "row btn-row");

                    // There are three outcomes. A null list renders an empty row, an empty list
                    // renders the max-time message, and a non-empty list renders one button per
                    // program.
                    if (programs != null && programs.Count > 0)
                    {
                        // Every button shares sequence 25 and has no key. Blazor matches them by
                        // position, so reordering programs updates existing buttons in place.
                        foreach (var prog in programs)
                        {
                            #region [Rendering] Button
                            __builder2.OpenComponent<BtnWhiteBlue>(25);
                            // The foreach variable is fresh on each iteration, so every button's
                            // handler passes its own program's Name.
                            __builder2.AddAttribute(26, "OnclickFunc", EventCallback.Factory.Create(this, async () => await ChooseDurationAsync(prog.Name)));
                            // The label is the program name, a space and the localized minutes
                            // suffix in upper case. For example, name "30" with suffix "min" gives
                            // "30 MIN". ToUpper uses the current culture.
                            __builder2.AddAttribute(27, "Data", TypeCheck<string>(prog.Name + " " + GetString("drychooseduration.min").ToUpper()));
                            __builder2.AddAttribute(28, "MachineInfo", TypeCheck<string>(GUIService.GetFormattedAmount(prog.Price)));
                            // Every listed program is always shown as available. No per-program
                            // check is made here.
                            __builder2.AddAttribute(29, "Available", TypeCheck<bool>(true));
                            __builder2.AddAttribute(30, "ReduceTextSize", TypeCheck<bool>(SmallTextSize));
                            __builder2.CloseComponent();
                            #endregion
                        }
                    }
                    else if (programs != null)
                    {
                        __builder2.OpenElement(31, "div");
                        __builder2.AddAttribute(32, "class", "dry-choose-duration-component-no-time-left");
                        __builder2.AddContent(33, GetString("drychooseduration.maxtimereached"));
                        __builder2.CloseElement();
                    }

                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
                #endregion

                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        #endregion
    }
}
