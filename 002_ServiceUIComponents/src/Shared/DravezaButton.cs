namespace ServiceUI.Components.Shared
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    
    public partial class DravezaButton : DravezaButtonBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Each getter's result becomes a CSS custom property. GetFontColor() returning
            // "disabled" gives "--btn-color: var(--disabled-color);".
            var fontColor = "--btn-color: var(--" + GetFontColor() + "-color);";
            var backgroundColor = "--btn-background-color: var(--" + GetBackgroundColor() + "-color);";
            // When the GUI cursor is "none" the pointer stays hidden on every button. Otherwise
            // disabled buttons show "auto" and others "pointer".
            var cursor = "--btn-cursor: " + (GUIService.Cursor == "none" ? "none" : IsDisabled() ? "auto" : "pointer") + ";";
            var radius = "--btn-radius: " + GetRadius() + ";";
            var padding = "--btn-padding: " + GetPadding() + ";";
            var border = "--btn-border: " + GetBorder() + ";";
            var boxShadow = "--btn-box-shadow: " + GetBoxShadow() + ";";
            var style = fontColor + cursor + backgroundColor + radius + padding + border + boxShadow;

            // Sequence numbers are fixed constants, so Blazor's diff matches the same elements
            // across renders, even inside conditional blocks.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", FieldId);
            __builder.AddAttribute(2, "class", "draveza-btn draveza-btn-large " + (Style == ButtonStyle.Circle ? "draveza-btn-circle" : ""));
            __builder.AddAttribute(3, "style", style);
            // Clicks go through ButtonClickAsync, never OnClick directly, so the double-click
            // guard always applies.
            __builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ButtonClickAsync));
            // When StopPropagation is set, the click does not reach handlers on parent elements.
            __builder.AddEventStopPropagationAttribute(5, "onclick", StopPropagation);
            // Scoping attribute that ties the element to the component's isolated stylesheet. It
            // also appears on the inner span.
            __builder.AddAttribute(6, "b-teddb6nzun");
            // The text span is rendered only for non-empty Text. ChildContent follows it, so both
            // can appear together.
            if (!string.IsNullOrEmpty(Text))
            {
                __builder.OpenElement(7, "span");
                __builder.AddAttribute(8, "class", "draveza-btn-text " + (AdaptativeText ? "adaptative-text" : ""));
                __builder.AddAttribute(9, "b-teddb6nzun");
                __builder.AddContent(10, Text);
                __builder.CloseElement();
            }
            if (ChildContent != null)
            {
                __builder.AddContent(11, ChildContent);
            }
            __builder.CloseElement();
        }
    }
}
