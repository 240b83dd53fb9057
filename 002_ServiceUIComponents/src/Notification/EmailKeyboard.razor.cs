using Task = System.Threading.Tasks.Task;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using ServiceUI.Services.Configuration;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Services;

namespace ServiceUI.Components.Notification
{
    /// <summary>
    /// E-mail entry screen. Text comes from the virtual keyboard and the domain suffix buttons.
    /// Validate is enabled only after a check has marked the address valid.
    /// </summary>
    public class EmailKeyboard : EmailKeyboardBase
    {
        #region Generated Renderer

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Each suffix string is used both as a button's label and as the argument its handler
            // receives. Editing one string changes what is shown and what is added together.
            string gmail = "@gmail.com";
            string outlook = "@outlook.fr";
            string orange = "@orange.fr";
            string com = ".com";

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "keyboard-content");
            __builder.AddAttribute(2, "b-m3ff9evb5c");
            __builder.OpenElement(3, "h1");
            __builder.AddAttribute(4, "class", "font-47 text-center");
            __builder.AddAttribute(5, "b-m3ff9evb5c");
            __builder.AddContent(6, GetString("email.title"));
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\n    ");
            __builder.OpenElement(8, "input");
            // The field is disabled, so it cannot take focus or be typed into directly. Its
            // content changes through the handlers wired to the keyboard and the suffix buttons.
            __builder.AddAttribute(9, "disabled");
            __builder.AddAttribute(10, "placeholder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((GetString("email.text"))));
            __builder.AddAttribute(11, "class", "input");
            __builder.AddAttribute(12, "value", BindConverter.FormatValue(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((email))));
            // The binder writes email from the browser's change event. SetUpdatesAttributeName
            // tells the renderer that this handler updates "value", so the DOM value is kept in
            // step with email on later renders.
            __builder.AddAttribute(13, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => email = __value, email));
            __builder.SetUpdatesAttributeName("value");
            __builder.AddAttribute(14, "b-m3ff9evb5c");
            __builder.CloseElement();

            // emailIsInvalid has three states. Null means not checked and true shows the message.
            // Both null and false take the spacer branch.
            if (emailIsInvalid.HasValue && emailIsInvalid.Value)
            {
                __builder.OpenElement(15, "div");
                __builder.AddAttribute(16, "class", "invalid-text");
                __builder.AddAttribute(17, "b-m3ff9evb5c");
                __builder.AddContent(18, GetString("email.invalid_email"));
                __builder.CloseElement();
            }
            else
            {
                // The spacer stands in for the error message so the suffix buttons below stay in
                // place when the message comes or goes.
                __builder.AddMarkupContent(19, "<div style=\"height:30px\" b-m3ff9evb5c>&nbsp;</div>");
            }

            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "email-suffix-buttons d-flex");
            __builder.AddAttribute(22, "b-m3ff9evb5c");
            __builder.OpenElement(23, "button");
            __builder.AddAttribute(24, "class", "btn btn-secondary no-focus");
            // Each button's lambda captures its own local string, so each button passes its own
            // suffix. Three of the suffixes begin with "@" and ".com" does not. What each one adds
            // is decided by AddQuickMailDomainAsync.
            __builder.AddAttribute(25, "onclick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddQuickMailDomainAsync(gmail))));
            __builder.AddAttribute(26, "b-m3ff9evb5c");
            __builder.AddContent(27, gmail);
            __builder.CloseElement();
            __builder.AddMarkupContent(28, "\n        ");
            __builder.OpenElement(29, "button");
            __builder.AddAttribute(30, "class", "btn btn-secondary no-focus");
            __builder.AddAttribute(31, "onclick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddQuickMailDomainAsync(outlook))));
            __builder.AddAttribute(32, "b-m3ff9evb5c");
            __builder.AddContent(33, outlook);
            __builder.CloseElement();
            __builder.AddMarkupContent(34, "\n        ");
            __builder.OpenElement(35, "button");
            __builder.AddAttribute(36, "class", "btn btn-secondary no-focus");
            __builder.AddAttribute(37, "onclick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddQuickMailDomainAsync(orange))));
            __builder.AddAttribute(38, "b-m3ff9evb5c");
            __builder.AddContent(39, orange);
            __builder.CloseElement();
            __builder.AddMarkupContent(40, "\n        ");
            __builder.OpenElement(41, "button");
            __builder.AddAttribute(42, "class", "btn btn-secondary no-focus");
            __builder.AddAttribute(43, "onclick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddQuickMailDomainAsync(com))));
            __builder.AddAttribute(44, "b-m3ff9evb5c");
            __builder.AddContent(45, com);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(46, "\n\n    ");
            __builder.OpenElement(47, "div");
            __builder.AddAttribute(48, "class", "keyboard-container");
            __builder.AddAttribute(49, "b-m3ff9evb5c");
            __builder.OpenComponent<VirtualKeyboard>(50);
            // Each key press goes to AddLetterToEmail. KeyboardName chooses the layout.
            __builder.AddAttribute(51, "OnItemClicked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<VirtualKeyboardItemClickedEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<VirtualKeyboardItemClickedEventArgs>(this, AddLetterToEmail)));
            __builder.AddAttribute(52, "KeyboardLayoutName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(KeyboardName));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(53, "\n\n    ");
            __builder.OpenElement(54, "div");
            __builder.AddAttribute(55, "class", "controls");
            __builder.AddAttribute(56, "b-m3ff9evb5c");
            __builder.OpenElement(57, "div");
            __builder.AddAttribute(58, "class", "keyboard-btn cancel-btn");
            __builder.AddAttribute(59, "b-m3ff9evb5c");
            __builder.OpenComponent<global::ServiceUI.Components.Shared.DravezaButton>(60);
            __builder.AddAttribute(61, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((GetString("global.cancel"))));
            __builder.AddAttribute(62, "Color", "tertiary");
            __builder.AddAttribute(63, "Style", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::ServiceUI.Components.Shared.ButtonStyle>(global::ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(64, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CancelMail)));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(65, "\n        ");
            __builder.OpenElement(66, "div");
            __builder.AddAttribute(67, "class", "keyboard-btn validate-btn");
            __builder.AddAttribute(68, "b-m3ff9evb5c");
            __builder.OpenComponent<global::ServiceUI.Components.Shared.DravezaButton>(69);
            __builder.AddAttribute(70, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((GetString("global.validate"))));
            __builder.AddAttribute(71, "Color", "primary");
            __builder.AddAttribute(72, "Style", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::ServiceUI.Components.Shared.ButtonStyle>(global::ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(73, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ValidateEmail)));
            // Disabled while emailIsInvalid is null or true. Null gives disabled, true gives
            // disabled, and only false gives enabled.
            __builder.AddAttribute(74, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((!emailIsInvalid.HasValue || emailIsInvalid.Value)));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #endregion
    }
}
