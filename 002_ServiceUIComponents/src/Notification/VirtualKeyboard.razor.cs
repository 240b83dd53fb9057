using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Services;
using ServiceUI.Services.Configuration;

namespace ServiceUI.Components.Notification
{
    public class VirtualKeyboard : VirtualKeyboardBase
    {
        #region Generated Renderer

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "virtual-keyboard-content");
            __builder.AddAttribute(2, "b-rotui1fxfh");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "virtual-keyboard-container");
            __builder.AddAttribute(5, "b-rotui1fxfh");

            // Only the rows of the current level render. CurrentLevel must be a valid index into
            // Levels, or rendering throws.
            foreach (KeyboardRow row in CurrentKeyboard.Levels[CurrentLevel].Rows)
            {
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "virtual-keyboard-row");
                __builder.AddAttribute(8, "b-rotui1fxfh");

                foreach (KeyboardItem item in row.Items)
                {
                    __builder.OpenElement(9, "div");
                    // Values listed in SPECIAL_ITEMS_VALUE get "special-key". The values "Empty"
                    // and "Hidden" get their own classes. The embedded newline and spaces only
                    // separate class names.
                    __builder.AddAttribute(10, "class", "virtual-keyboard-button " + (KeyboardItem.SPECIAL_ITEMS_VALUE.Contains(item.Value) ? "special-key" : "") + "\n                    " + (item.Value == "Empty" ? "empty-key" : "") + " " + (item.Value == "Hidden" ? "hidden-key" : ""));
                    __builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnItemClickedInternal(item)));
                    __builder.AddAttribute(12, "b-rotui1fxfh");
                    // DisplayedHtmlString is inserted as raw markup without HTML encoding.
                    __builder.AddMarkupContent(13, item.DisplayedHtmlString);
                    __builder.CloseElement();
                }

                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();
        }
        #endregion
    }
}
