using Microsoft.AspNetCore.Components;
using Task = System.Threading.Tasks.Task;
using ServiceUI.Models.Order;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared;

namespace ServiceUI.Components.Notification
{
    /// <summary>
    /// Phone number screen rendered inside StepLayout. The user picks a country dial code from a
    /// dropdown and types the number on a numeric virtual keyboard.
    /// </summary>
    [Layout(typeof(StepLayout))]
    public class PhoneNumber : PhoneNumberBase
    {
        #region Generated Renderer

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "phone-number-content");
            __builder.AddAttribute(2, "b-b8fs4ytx8p");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "phone-number-service");
            __builder.AddAttribute(5, "b-b8fs4ytx8p");
            __builder.OpenElement(6, "span");
            __builder.AddAttribute(7, "b-b8fs4ytx8p");
            __builder.AddContent(8, ServiceTitle);
            __builder.CloseElement();
            __builder.AddMarkupContent(9, "<br b-b8fs4ytx8p>");
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\n\n    ");
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "row");
            __builder.AddAttribute(13, "b-b8fs4ytx8p");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "col-4");
            __builder.AddAttribute(16, "b-b8fs4ytx8p");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "country-phone");
            __builder.AddAttribute(19, "b-b8fs4ytx8p");
            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "phone-number-input-border-rectangle margin-0");
            __builder.AddAttribute(22, "b-b8fs4ytx8p");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "phone-number-input_");
            __builder.AddAttribute(25, "b-b8fs4ytx8p");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "custom-dropdown");
            __builder.AddAttribute(28, "b-b8fs4ytx8p");
            __builder.OpenElement(29, "button");
            __builder.AddAttribute(30, "class", "dropdown-btn");
            __builder.AddAttribute(31, "b-b8fs4ytx8p");
            __builder.OpenElement(32, "img");
            // SelectedCountry may be null. The null-conditional gives null, so src becomes only
            // the "data:image/png;base64," prefix and alt becomes " Flag". No exception is thrown.
            __builder.AddAttribute(33, "src", "data:image/png;base64," + SelectedCountry?.Flags);
            __builder.AddAttribute(34, "alt", SelectedCountry?.Name + " Flag");
            __builder.AddAttribute(35, "class", "flag-icon");
            __builder.AddAttribute(36, "id", "selected-flag");
            __builder.AddAttribute(37, "b-b8fs4ytx8p");
            __builder.CloseElement();
            __builder.AddMarkupContent(38, "\n                                ");
            __builder.OpenElement(39, "span");
            __builder.AddAttribute(40, "id", "selected-code");
            __builder.AddAttribute(41, "b-b8fs4ytx8p");
            // With no country selected this adds null content, which renders nothing.
            __builder.AddContent(42, SelectedCountry?.PhoneCode);
            __builder.CloseElement();
            __builder.AddMarkupContent(43, "\n                                ");
            __builder.AddMarkupContent(44, "<div class=\"arrow-down\" b-b8fs4ytx8p><svg class=\"pn-selected-prefix__icon\" xmlns=\"http://www.w3.org/2000/svg\" width=\"24\" height=\"24\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"#081626\" stroke-width=\"2\" stroke-linecap=\"round\" stroke-linejoin=\"round\" b-b8fs4ytx8p><polyline points=\"6 9 12 15 18 9\" b-b8fs4ytx8p></polyline></svg></div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(45, "\n                            ");
            __builder.OpenElement(46, "div");
            __builder.AddAttribute(47, "id", "dropdown-content");
            __builder.AddAttribute(48, "class", "dropdown-content");
            __builder.AddAttribute(49, "b-b8fs4ytx8p");

            // Countries must not be null, because foreach over null throws while rendering. An
            // empty list renders an empty dropdown.
            foreach (var country in Countries)
            {
                __builder.OpenElement(50, "div");
                __builder.AddAttribute(51, "class", "dropdown-item");
                // A foreach variable is fresh for each pass, so every item's lambda selects its
                // own country and not the last one in the list.
                __builder.AddAttribute(52, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetSelectedCountry(country)));
                __builder.AddAttribute(53, "data-code", country.PhoneCode);
                __builder.AddAttribute(54, "data-flag", "data:image/png;base64," + country.Flags);
                __builder.AddAttribute(55, "b-b8fs4ytx8p");
                __builder.OpenElement(56, "img");
                // Flags is used as the base64 body of a PNG data URI. Any other content shows as a
                // broken image.
                __builder.AddAttribute(57, "src", "data:image/png;base64," + country.Flags);
                __builder.AddAttribute(58, "alt", country.Name);
                __builder.AddAttribute(59, "class", "flag-icon");
                __builder.AddAttribute(60, "b-b8fs4ytx8p");
                __builder.CloseElement();
                __builder.AddMarkupContent(61, "\n                                        ");
                __builder.AddContent(62, country.Name);
                __builder.AddMarkupContent(63, "\n                                        ");
                __builder.AddContent(64, country.PhoneCode);
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(65, "\n\n        ");
            __builder.OpenElement(66, "div");
            __builder.AddAttribute(67, "class", "col-8");
            __builder.AddAttribute(68, "b-b8fs4ytx8p");
            __builder.OpenElement(69, "div");
            __builder.AddAttribute(70, "b-b8fs4ytx8p");
            __builder.OpenElement(71, "div");
            // The error border needs both a non-empty number and IsValid false. For example, an
            // empty number with IsValid false still gets "success".
            __builder.AddAttribute(72, "class", "phone-number-input-border-rectangle " + (!String.IsNullOrEmpty(this.PhoneNumber) && IsValid == false ? "invalid" : "success"));
            __builder.AddAttribute(73, "b-b8fs4ytx8p");
            __builder.OpenElement(74, "div");
            __builder.AddAttribute(75, "class", "phone-number-input_");
            __builder.AddAttribute(76, "b-b8fs4ytx8p");
            __builder.OpenElement(77, "span");
            __builder.AddAttribute(78, "b-b8fs4ytx8p");
            // Null and empty both render as an empty span.
            __builder.AddContent(79, (!String.IsNullOrEmpty(this.PhoneNumber) ? this.PhoneNumber : string.Empty));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            // This uses the same condition as the border class above. Change both together, or the
            // message and the border will disagree.
            if (!String.IsNullOrEmpty(this.PhoneNumber) && IsValid == false)
            {
                __builder.OpenElement(80, "div");
                __builder.AddAttribute(81, "class", "phone-number-error-message");
                __builder.AddAttribute(82, "b-b8fs4ytx8p");
                __builder.OpenElement(83, "p");
                __builder.AddAttribute(84, "b-b8fs4ytx8p");
                __builder.AddContent(85, GetString("phonenumber.invalid"));
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.OpenComponent<VirtualKeyboard>(86);
            __builder.AddAttribute(87, "OnItemClicked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<VirtualKeyboardItemClickedEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<VirtualKeyboardItemClickedEventArgs>(this, AddCharToPhoneNumber)));
            // The layout is always "num", whatever KeyboardName holds elsewhere.
            __builder.AddAttribute(88, "KeyboardLayoutName", "num");
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(89, "\n\n    ");
            __builder.OpenElement(90, "div");
            __builder.AddAttribute(91, "class", "phone-number-action-container");
            __builder.AddAttribute(92, "b-b8fs4ytx8p");
            __builder.OpenElement(93, "div");
            __builder.AddAttribute(94, "class", "phone-number-action-button");
            __builder.AddAttribute(95, "b-b8fs4ytx8p");
            __builder.OpenComponent<DravezaButton>(96);
            __builder.AddAttribute(97, "id", "phone-number-action-button-cancel_");
            __builder.AddAttribute(98, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((GetString("global.cancel"))));
            __builder.AddAttribute(99, "Style", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::ServiceUI.Components.Shared.ButtonStyle>(global::ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(100, "Color", "tertiary");
            __builder.AddAttribute(101, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, BackPage)));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(102, "\n\n        ");
            __builder.OpenElement(103, "div");
            __builder.AddAttribute(104, "class", "phone-number-action-button");
            __builder.AddAttribute(105, "b-b8fs4ytx8p");
            __builder.OpenComponent<DravezaButton>(106);
            __builder.AddAttribute(107, "id", "phone-number-action-button-validate_");
            __builder.AddAttribute(108, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((GetString("global.validate"))));
            __builder.AddAttribute(109, "Style", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::ServiceUI.Components.Shared.ButtonStyle>(global::ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(110, "Color", "primary");
            // The validate button has no Disabled binding, so Validate is reached with any input,
            // including an empty or invalid number.
            __builder.AddAttribute(111, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Validate)));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #endregion
    }
}
