using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Services.Configuration.UiConfiguration;
using draveza.model;
using draveza.model.configuration.Machines;
using BlazorAnimate; // NuGet blazor.animate

namespace ServiceUI.Components.Dry
{
    [Layout(typeof(ServiceUI.Components.Shared.StepLayout))]
    [Route("/drychoosetemperature")]
    public class DryChooseTemperature : DryChooseTemperatureBase
    {
        /// <summary>
        /// Must match the scope literal written inside the raw markup strings below (for example
        /// the title image and the rectangle SVG), because the scoped CSS applies only to elements
        /// carrying it. Change both together.
        /// </summary>
        private const string ScopeAttribute = "b-qu9m08yh33";

        /// <summary>
        /// Sequence numbers are fixed literals, so the render diff stays stable between renders.
        /// While loading, only the loader is rendered and the page body is skipped entirely.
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
            builder.AddAttribute(2, "class", "choixT");
            builder.AddAttribute(3, ScopeAttribute);
            builder.AddMarkupContent(4, "<img id=\"CHOIX_TEMPERATURE_3\" src=\"images/newDesign/CHOIX_TEMPERATURE.png\" b-qu9m08yh33>\n        \n        ");

            builder.OpenComponent<StepIndicator>(5);
            // No amount is due while choosing the temperature, so the step indicator shows a zero
            // price.
            builder.AddAttribute(6, "Price", GUIService.GetFormattedAmount(0.0m));
            builder.AddAttribute(7, "StepNumber", (object)2);
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n\n        ");

            builder.AddMarkupContent(9, "<svg class=\"Rectangle_368\" b-qu9m08yh33><rect id=\"Rectangle_368\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"584\" height=\"468\" b-qu9m08yh33></rect></svg>\n\n        ");

            builder.OpenComponent<PerimeterAndSpiral>(10);
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\n\n        ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "id", "Choix_de_la_temprature_");
            builder.AddAttribute(14, ScopeAttribute);
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, ScopeAttribute);
            builder.AddContent(17, GetString("drychoosetemperature.title"));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n\n        ");

            builder.OpenComponent<Animate>(19);
            builder.AddAttribute(20, "Class", "BOUTON_GROS-temperature");
            builder.AddAttribute(21, "Animation", (object)Animations.ZoomOutUp);
            builder.AddAttribute(22, "Duration", (object)(TimeSpan?)TimeSpan.FromSeconds(0.8));
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenElement(24, "div");
                childBuilder.AddAttribute(25, ScopeAttribute);
                childBuilder.OpenElement(26, "div");
                childBuilder.AddAttribute(27, "class", "container");
                childBuilder.AddAttribute(28, ScopeAttribute);
                childBuilder.OpenElement(29, "div");
                childBuilder.AddAttribute(30, "class", "row temp-row");
                childBuilder.AddAttribute(31, ScopeAttribute);

                // A null list renders an empty row with no buttons.
                if (temperatures != null)
                {
                    for (int index = 0; index < temperatures.Count; index++)
                    {
                        // The value is held in a loop-local so each click handler keeps its own
                        // temperature rather than a shared one.
                        string dryTemp = temperatures[index];
                        // The icon's heat stroke grows with position: the first option gets 2.5px
                        // and the third gets 7.5px.
                        double heatThickness = (index + 1) * 2.5;

                        // Each pass reuses sequence numbers 32 to 45, which Blazor allows for
                        // elements emitted in a loop.
                        childBuilder.OpenElement(32, "div");
                        childBuilder.AddAttribute(33, "class", "col choix-temp ");
                        childBuilder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseDryTemperature(dryTemp)));
                        childBuilder.AddAttribute(35, ScopeAttribute);

                        childBuilder.OpenElement(36, "div");
                        childBuilder.AddAttribute(37, "id", "PICTOS_REVOLUTION_LAUNDRY_GRIS_b");
                        childBuilder.AddAttribute(38, ScopeAttribute);
                        childBuilder.OpenComponent<DryerIcon>(39);
                        childBuilder.AddAttribute(40, "HeatTickness", string.Format("{0}px", heatThickness));
                        childBuilder.CloseComponent();
                        childBuilder.CloseElement();
                        childBuilder.AddMarkupContent(41, "\n                                                ");

                        childBuilder.OpenElement(42, "span");
                        childBuilder.AddAttribute(43, "class", "adaptative-text dry-choose-temperature-title");
                        childBuilder.AddAttribute(44, ScopeAttribute);
                        // The label key is built from the value, so every entry in the temperature
                        // list needs a matching "drychoosetemperature.<value>" string.
                        childBuilder.AddContent(45, GetString("drychoosetemperature." + dryTemp));
                        childBuilder.CloseElement();

                        childBuilder.CloseElement();
                    }
                }

                // Closes the row, the container and the wrapper div, in reverse order of opening.
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
