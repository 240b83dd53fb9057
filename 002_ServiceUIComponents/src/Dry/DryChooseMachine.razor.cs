using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using System;
using System.Linq;
using static Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers;

namespace ServiceUI.Components.Dry
{
    /// <summary>
    /// Page at "/drychoosemachine", drawn inside StepLayout as step 1.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/drychoosemachine")]
    public class DryChooseMachine : DryChooseMachineBase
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
                __builder.AddAttribute(2, "id", "LAVE_1");
                __builder.AddMarkupContent(3, "<img id=\"CHOIX_POIDS\" src=\"images/newDesign/choose_dryer.png\">\n\n        ");

                #region [Rendering] Steps Indicator
                __builder.OpenComponent<StepIndicator>(4);
                // Always formats 0.0m, so no amount is shown before a dryer is chosen.
                __builder.AddAttribute(5, "Price", TypeCheck<string>(GUIService.GetFormattedAmount(0.0m)));
                __builder.AddAttribute(6, "StepNumber", TypeCheck<int>(1));
                __builder.CloseComponent();
                #endregion

                __builder.AddMarkupContent(7, "\n        ");
                __builder.AddMarkupContent(8, "<svg class=\"Rectangle_368-weight\"><rect id=\"Rectangle_368\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"584\" height=\"468\"></rect></svg>\n        ");

                #region [Rendering] Sprial and Perimeter
                __builder.OpenComponent<PerimeterAndSpiral>(9);
                __builder.CloseComponent();
                #endregion

                __builder.AddMarkupContent(10, "\n\n\n        ");

                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "id", "Choix_du_poids_");
                __builder.OpenElement(13, "span");
                __builder.AddContent(14, GetString("drychoosemachine.title"));

                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(15, "\n\n        ");
                #region [Rendering] Animate
                __builder.OpenComponent<BlazorAnimate.Animate>(16);
                __builder.AddAttribute(17, "Class", "machines");
                __builder.AddAttribute(18, "Animation", TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.ZoomOutUp));
                __builder.AddAttribute(19, "Duration", TypeCheck<TimeSpan?>(TimeSpan.FromSeconds(0.8)));
                __builder.AddAttribute(20, "ChildContent",
                    (RenderFragment)((__builder2) =>
                    {
                        __builder2.OpenElement(21, "div");
                        __builder2.AddAttribute(22, "class", "container");
                        // 1-based position of the current machine, used only for the row breaks
                        // below.
                        int nbr = 1;

                        // Machines must not be null here, because Any() throws an
                        // ArgumentNullException on null.
                        if (!Machines.Any())
                        {
                            __builder2.OpenElement(25, "div");
                            __builder2.AddAttribute(26, "class", "col choix weight-unavailable");
                            __builder2.AddContent(27, GetString("washchooseweight.unavailable"));

                            __builder2.CloseElement();
                        }
                        else
                        {
                            __builder2.OpenElement(23, "div");
                            __builder2.AddAttribute(24, "class", "machines-list row btn-row");

                            foreach (var machine in Machines)
                            {
                                // machine.Programs must not be null. For a non-nullable price type
                                // it must also be non-empty, since Min() throws an
                                // InvalidOperationException on an empty sequence. Either case
                                // stops rendering of the whole page.
                                var minPriceProgram = machine.Programs.Select(x => x.Price).Min().ToString();
                                __builder2.OpenElement(28, "div");
                                __builder2.AddAttribute(29, "class", "machine");

                                // Unavailable machines are still listed but get no OnclickFunc, so
                                // they cannot be chosen.
                                if (machine.IsMachineAvailable())
                                {
                                    #region [Rendering] Button
                                    __builder2.OpenComponent<BtnWhiteBlue>(30);
                                    // The foreach variable is fresh on each iteration, so each
                                    // handler passes its own machine's Id.
                                    __builder2.AddAttribute(31, "OnclickFunc", EventCallback.Factory.Create(this, () => ChooseMachine(machine.Id)));
                                    __builder2.AddAttribute(32, "Data", TypeCheck<string>(machine.Model));
                                    // For example, Id 3 gives "Machine N°3".
                                    __builder2.AddAttribute(33, "MachineInfo", TypeCheck<string>("Machine N°" + machine.Id));
                                    __builder2.AddAttribute(34, "Available", TypeCheck<bool>(true));
                                    __builder2.CloseComponent();
                                    #endregion
                                }
                                else
                                {
                                    #region [Rendering] Button
                                    __builder2.OpenComponent<BtnWhiteBlue>(35);
                                    __builder2.AddAttribute(36, "Data", TypeCheck<string>(machine.Model));
                                    // The unavailable label reuses the
                                    // "washchooseweight.unavailable" key, which is also used for
                                    // the empty-list message above.
                                    __builder2.AddAttribute(37, "MachineInfo", TypeCheck<string>(GetString("washchooseweight.unavailable")));
                                    __builder2.AddAttribute(38, "Available", TypeCheck<bool>(false));
                                    __builder2.CloseComponent();
                                    #endregion
                                }
                                // After every second machine a full-width div is added as a row
                                // break, placing two machines per line. With 5 machines, breaks
                                // follow the 2nd and 4th. The break is emitted inside that
                                // machine's div, before it is closed.
                                if (nbr % 2 == 0)
                                {
                                    __builder2.AddMarkupContent(39, "<div class=\"w-100\"></div>");
                                }
                                __builder2.CloseElement();
                                // Incremented after the break check, so the first machine is
                                // tested with nbr = 1.
                                nbr++;
                            }
                            __builder2.CloseElement();
                        }
                        __builder2.CloseElement();
                    }));
                #endregion
                // Closes the Animate component opened at sequence 16.
                __builder.CloseComponent();
                // Closes the outer div opened at sequence 1. This order must mirror the opens.
                __builder.CloseElement();
            }
        }

        #endregion

    }
}
