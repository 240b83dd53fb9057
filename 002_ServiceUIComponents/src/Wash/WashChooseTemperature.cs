using BlazorAnimate;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Models.Order;
using ServiceUI.Services;
using System;
using System.Linq;

namespace ServiceUI.Components.Wash
{
    [Layout(typeof(Shared.StepLayout))]
    [Route("/washchoosetemperature")]
    public class WashChooseTemperature : WashChooseTemperatureBase
    {
        /// <summary>
        /// Méthode Blazor de génération du washchoosetemperaturepage.razor vers WashChooseTemperature.cs
        /// C'est elle qui définie la structure HTML
        /// </summary>
        /// <param name="__builder"></param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Only the loader is rendered while IsLoading is true.
            if (IsLoading)
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.Loader>(0);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "class", "wash-choose-temp-page-container");
                __builder.AddAttribute(3, "b-y8c35ikhby");
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.PerimeterAndSpiral>(4);
                __builder.CloseComponent();
                __builder.AddMarkupContent(5, "\n        <img id=\"wash-choose-temp-image-top_\" src=\"images/newDesign/CHOIX_TEMPERATURE.png\" b-y8c35ikhby>\n\n        ");
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.StepIndicator>(6);
                // Once a temperature is picked, the total is the price of the first programPrices
                // entry with that temperature. SelectedTemperature must therefore match an entry,
                // or FirstOrDefault yields null and reading Price fails. Before any pick, the
                // saved total is shown.
                __builder.AddAttribute(7, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(SelectedTemperature != null ?
                    GUIService.GetFormattedAmount(programPrices.FirstOrDefault(x => x.Temperature == SelectedTemperature).Price)
                    : GUIService.GetFormattedAmount(ServiceUIComponentBase.SavedPrice.Value)));
                // This is step 2, before add-ons at step 3.
                __builder.AddAttribute(8, "StepNumber", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(2));
                __builder.CloseComponent();
                __builder.AddMarkupContent(9, "\n\n        ");
                __builder.OpenElement(10, "div");
                __builder.AddAttribute(11, "class", "wash-choose-temp-body-container");
                __builder.AddAttribute(12, "b-y8c35ikhby");
                __builder.OpenElement(13, "div");
                __builder.AddAttribute(14, "id", "wash-choose-temp-title_");
                __builder.AddAttribute(15, "b-y8c35ikhby");
                __builder.OpenElement(16, "span");
                __builder.AddAttribute(17, "b-y8c35ikhby");
                __builder.AddContent(18, GetString("washchoosetemperature.title"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(19, "\n            ");
                __builder.OpenElement(20, "div");
                __builder.AddAttribute(21, "class", "wash-choose-temp-component-container");
                __builder.AddAttribute(22, "b-y8c35ikhby");
                // One animation wraps the whole button grid, so all temperatures zoom in together
                // rather than one by one.
                __builder.OpenComponent<Animate>(23);
                __builder.AddAttribute(24, "class", "animation");
                __builder.AddAttribute(25, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IAnimation>(Animations.ZoomOutUp));
                __builder.AddAttribute(26, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds((double)0.8))));
                __builder.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    __builder2.OpenElement(28, "div");
                    __builder2.AddAttribute(29, "id", "wash-choose-temp-button-container");
                    __builder2.AddAttribute(30, "b-y8c35ikhby");
                    __builder2.OpenElement(31, "div");
                    __builder2.AddAttribute(32, "class", "row wash-choose-temp-button-row-container");
                    __builder2.AddAttribute(33, "b-y8c35ikhby");
                    // With no price list, the row container renders empty and no temperature can
                    // be chosen.
                    if (programPrices != null)
                    {
                        // Pour chaque température on crée un bouton et sont prix associé
                        foreach (var prog in programPrices)
                        {
                            // The sequence numbers are constant across iterations, because Blazor
                            // diffs by source position.
                            __builder2.OpenElement(34, "div");
                            __builder2.AddAttribute(35, "class", "wash-choose-temp-button-row");
                            __builder2.AddAttribute(36, "b-y8c35ikhby");
                            __builder2.OpenElement(37, "div");
                            __builder2.AddAttribute(38, "class", "col wash-choose-temp-button");
                            // Each handler captures its own prog. The awaited call lets the
                            // re-render that follows the click happen only after the choice is
                            // processed.
                            __builder2.AddAttribute(39, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => await UserChooseTemperatureAsync(prog)));
                            __builder2.AddAttribute(40, "b-y8c35ikhby");
                            // Temperature is a string. "0" shows the localized cold label, and any
                            // other value shows as degrees, e.g. "40" becomes "40°C".
                            __builder2.AddContent(41, prog.Temperature == "0" ? GetString("washchoosetemperature.cold") : prog.Temperature + "°C");
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(42, "\n                                        ");
                            __builder2.OpenElement(43, "div");
                            __builder2.AddAttribute(44, "class", "wash-choose-temp-info");
                            __builder2.AddAttribute(45, "b-y8c35ikhby");
                            // Care hints match exact strings, so only "15", "40", "60" and "80"
                            // get one. At most one of these four lines adds text, and any other
                            // temperature gets an empty info block.
                            __builder2.AddContent(46, prog.Temperature == "15" ? GetString("washingInformation.delicate") : "");
                            __builder2.AddMarkupContent(47, "\n                                            ");
                            __builder2.AddContent(48, prog.Temperature == "40" ? GetString("washingInformation.normal") : "");
                            __builder2.AddMarkupContent(49, "\n                                            ");
                            __builder2.AddContent(50, prog.Temperature == "60" ? GetString("washingInformation.intensive") : "");
                            __builder2.AddMarkupContent(51, "\n                                            ");
                            __builder2.AddContent(52, prog.Temperature == "80" ? GetString("washingInformation.professional") : "");
                            __builder2.CloseElement();
                            __builder2.CloseElement();
                        }
                    }
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                }
                ));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
