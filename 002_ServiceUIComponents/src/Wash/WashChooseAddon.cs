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
    [Route("/washchooseaddon")]
    public class WashChooseAddon : WashChooseAddonBase
    {
        /// <summary>
        /// Méthode Blazor de génération du WashChooseAddonPage.razor vers WashChooseAddon.cs
        /// C'est elle qui définie la structure HTML
        /// </summary>
        /// <param name="__builder"></param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Only the loader is rendered while IsLoading is true; the page body appears once
            // loading ends.
            if (IsLoading)
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.Loader>(0);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "class", "wash-choose-addon-page-container");
                // This scopes the component's isolated CSS rules to this element. The same value
                // is repeated on every element below.
                __builder.AddAttribute(3, "b-ln9t1nz09k");
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.PerimeterAndSpiral>(4);
                __builder.CloseComponent();
                __builder.AddMarkupContent(5, "\n        ");
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.StepIndicator>(6);
                // The step bar shows the saved total. Choosing an add-on here does not change the
                // amount passed in.
                __builder.AddAttribute(7, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GUIService.GetFormattedAmount(ServiceUIComponentBase.SavedPrice.Value)));
                // This is step 3, one after the temperature screen's step 2.
                __builder.AddAttribute(8, "StepNumber", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(3));
                __builder.CloseComponent();
                __builder.AddMarkupContent(9, "\n\n        ");
                __builder.OpenElement(10, "div");
                __builder.AddAttribute(11, "data-type", "Text");
                __builder.AddAttribute(12, "data-name", "Options possibles");
                __builder.AddAttribute(13, "class", "wash-choose-options-possibles");
                __builder.AddAttribute(14, "b-ln9t1nz09k");
                __builder.OpenElement(15, "span");
                __builder.AddAttribute(16, "b-ln9t1nz09k");
                __builder.AddContent(17, GetString("wash.availableOptions"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(18, "\n\n        ");
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", "wash-choose-addon-component-container");
                __builder.AddAttribute(21, "b-ln9t1nz09k");
                // foreach boucles : pour chaque option on créé le code HTML qui correspond
                foreach (AddonChoice addOn in addonChoice)
                {
                    // Add-ons alternate slide direction by position: index 0 slides left, 1 right,
                    // 2 left. IndexOf returns the first match, so a repeated add-on takes the
                    // direction of its first occurrence.
                    IAnimation animation = addonChoice.IndexOf(addOn) % 2 == 0 ? Animations.SlideLeft : Animations.SlideRight;
                    __builder.OpenComponent<Animate>(22);
                    __builder.AddAttribute(23, "class", "animation");
                    __builder.AddAttribute(24, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IAnimation>(animation));
                    __builder.AddAttribute(25, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds((double)0.8))));
                    __builder.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                   {
                       __builder2.OpenElement(27, "div");
                       // Each click handler captures its own addOn, because the foreach variable
                       // is scoped per iteration.
                       __builder2.AddAttribute(28, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OnOptionClicked(addOn)));
                       __builder2.AddAttribute(29, "b-ln9t1nz09k");
                       __builder2.OpenComponent<ServiceUI.Components.Wash.AddOnView>(30);
                       // The resource keys come from the lowercased Name, so "Dry" reads
                       // "dry.title" and "dry.desc". A new add-on needs both keys.
                       __builder2.AddAttribute(31, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString(addOn.Name.ToLowerInvariant() + ".title")));
                       __builder2.AddAttribute(32, "Description", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString(addOn.Name.ToLowerInvariant() + ".desc")));
                       // An add-on already in the basket gets a CSS class built from its
                       // lowercased name. Otherwise the class is empty, which gives the unselected
                       // look.
                       __builder2.AddAttribute(33, "Selected", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Basket.Addons.Contains(addOn) ? "addOn-component-optionSelected-" + addOn.Name.ToLowerInvariant() : ""));
                       __builder2.AddAttribute(34, "Name", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(addOn.Name));
                       __builder2.AddAttribute(35, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetAddonPrice(addOn)));
                       __builder2.CloseComponent();
                       __builder2.CloseElement();
                   }
                    ));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(36, "\n\n        ");
                __builder.OpenElement(37, "div");
                __builder.AddAttribute(38, "id", "validation-lavoptins");
                __builder.AddAttribute(39, "b-ln9t1nz09k");
                __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(40);
                // The label reads validate when at least one add-on is chosen and ignore when none
                // are. Both cases call ValidateAddons, so skipping is validation with an empty
                // selection.
                __builder.AddAttribute(41, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((Basket.Addons.Count > 0) ? GetString("global.validate") : GetString("global.ignore")));
                __builder.AddAttribute(42, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
                __builder.AddAttribute(43, "Color", "primary");
                __builder.AddAttribute(44, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ValidateAddons)));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
