using Microsoft.AspNetCore.Components;
using ServiceUI.Components.Shared;

namespace ServiceUI.Components.TermsAndConditions
{
    /// <summary>
    /// Routed at /TermsAndConditions inside StepLayout. Route matching ignores case, so links may
    /// use any casing.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/TermsAndConditions")]
    public class TermsAndConditions : TermsAndConditionsBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // While IsLoading only the loader is drawn, so none of the page elements exist,
            // MainPage included.
            if (IsLoading)
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.Loader>(0);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "id", "termsandconditionsPage");
                // tabindex 0 makes the div focusable; without it, focusing through MainPage has no
                // effect.
                __builder.AddAttribute(3, "tabindex", "0");
                __builder.AddAttribute(4, "b-ihmlmym35q");
                // MainPage is assigned only once the non-loading branch renders; before that it
                // refers to no element.
                __builder.AddElementReferenceCapture(5, value => { MainPage = value; });
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.PerimeterAndSpiral>(6);
                __builder.CloseComponent();
                __builder.AddMarkupContent(7, "\n\n        <img id=\"TermsAndConditions_img\" src=\"images/newDesign/ECRAN_UK_TC.png\" b-ihmlmym35q>\n\n        ");
                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "core");
                __builder.AddAttribute(10, "b-ihmlmym35q");
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "title");
                __builder.AddAttribute(13, "b-ihmlmym35q");
                __builder.OpenElement(14, "span");
                __builder.AddAttribute(15, "id", "termsandconditions_text");
                __builder.AddAttribute(16, "b-ihmlmym35q");
                __builder.AddContent(17, GetString("termsandconditions.text"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(18, "\n            ");
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "b-ihmlmym35q");
                __builder.OpenElement(21, "span");
                __builder.AddAttribute(22, "class", "termsandconditions_url");
                __builder.AddAttribute(23, "b-ihmlmym35q");
                __builder.AddContent(24, GetString("termsandconditions.url"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(25, "\n            ");
                __builder.OpenElement(26, "div");
                __builder.AddAttribute(27, "class", "termsandconditions_beforeContinue");
                __builder.AddAttribute(28, "b-ihmlmym35q");
                __builder.OpenElement(29, "span");
                __builder.AddAttribute(30, "b-ihmlmym35q");
                __builder.AddContent(31, GetString("termsandconditions.beforecontinue"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(32, "\n            ");
                __builder.OpenElement(33, "div");
                __builder.AddAttribute(34, "class", "ignore-btn");
                __builder.AddAttribute(35, "b-ihmlmym35q");
                __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(36);
                __builder.AddAttribute(37, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("global.continue")));
                __builder.AddAttribute(38, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
                __builder.AddAttribute(39, "Color", "primary");
                // Continue is the only way forward from this screen; it calls GoToNextPage with no
                // acceptance check here.
                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(40, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this,  GoToNextPage)));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
