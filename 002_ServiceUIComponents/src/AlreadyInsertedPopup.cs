using draveza.model;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Components.Shared.Common.Icons;

namespace ServiceUI.Components
{
    /// <summary>
    /// Popup warning that money is already inserted. Back and Continue only raise OnReturn and
    /// OnContinue; the parent decides what happens.
    /// </summary>
    public class AlreadyInsertedPopup : AlreadyInsertedPopupBase
    {
        /// <summary>
        /// Every element carries this attribute so the component's scoped styles reach it. It must
        /// match the scoped stylesheet, or styling silently stops applying.
        /// </summary>
        private const string CssScope = "b-ck9a5hwp4x";

        /// <summary>
        /// Each sequence number is a unique literal per source position. Blazor diffs on them, so
        /// never compute or reuse them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "already-inserted-popup");
            builder.AddAttribute(2, CssScope);
            builder.OpenComponent<DravezaPopup>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(5, "div");
                content.AddAttribute(6, "class", "already-inserted-content");
                content.AddAttribute(7, CssScope);

                content.OpenElement(8, "div");
                content.AddAttribute(9, "class", "already-inserted-texts");
                content.AddAttribute(10, CssScope);

                content.OpenElement(11, "div");
                content.AddAttribute(12, "class", "already-inserted-icon");
                content.AddAttribute(13, CssScope);
                content.OpenElement(14, "div");
                content.AddAttribute(15, "class", "coin-icon");
                content.AddAttribute(16, CssScope);
                content.OpenComponent<CoinIcon>(17);
                content.CloseComponent();
                content.CloseElement();
                // Whitespace text nodes keep the spacing between inline elements; removing them
                // can shift the layout.
                content.AddMarkupContent(18, "\n                    ");
                content.OpenElement(19, "div");
                content.AddAttribute(20, "class", "warning-icon");
                content.AddAttribute(21, CssScope);
                content.OpenComponent<WarningIcon>(22);
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();

                content.AddMarkupContent(23, "\n                ");
                content.OpenElement(24, "div");
                content.AddAttribute(25, "class", "already-inserted-title");
                content.AddAttribute(26, CssScope);
                content.OpenElement(27, "span");
                content.AddAttribute(28, CssScope);
                // The localized text is a format template for the amount. Without a placeholder
                // the amount is silently dropped, and a malformed template throws FormatException
                // during render.
                content.AddContent(29, string.Format(GetString("choosepaymentmean.alreadyinsert"), GUIService.GetFormattedAmount(AlreadyInserted)));
                content.CloseElement();
                content.CloseElement();

                content.AddMarkupContent(30, "\n                ");
                content.OpenElement(31, "div");
                content.AddAttribute(32, "class", "already-inserted-desc");
                content.AddAttribute(33, CssScope);
                content.OpenElement(34, "span");
                content.AddAttribute(35, CssScope);
                content.AddContent(36, GetString("choosepaymentmean.alreadyinsertwarning"));
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.AddMarkupContent(37, "\n            ");
                content.OpenElement(38, "div");
                content.AddAttribute(39, "class", "already-inserted-controls");
                content.AddAttribute(40, CssScope);

                content.OpenElement(41, "div");
                content.AddAttribute(42, "class", "already-inserted-control");
                content.AddAttribute(43, CssScope);
                content.OpenComponent<DravezaButton>(44);
                content.AddAttribute(45, "Id", "return");
                content.AddAttribute(46, "Text", GetString("global.back"));
                content.AddAttribute(47, "Style", ButtonStyle.Filled);
                content.AddAttribute(48, "Color", "font");
                // Created with this component as receiver, so it re-renders after the handler. The
                // mouse arguments are ignored.
                content.AddAttribute<MouseEventArgs>(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnReturn.InvokeAsync()));
                content.CloseComponent();
                content.CloseElement();

                content.AddMarkupContent(50, "\n\n                ");
                content.OpenElement(51, "div");
                content.AddAttribute(52, "class", "already-inserted-control");
                content.AddAttribute(53, CssScope);
                content.OpenComponent<DravezaButton>(54);
                content.AddAttribute(55, "Id", "continue");
                content.AddAttribute(56, "Text", GetString("global.continue"));
                content.AddAttribute(57, "Style", ButtonStyle.Filled);
                content.AddAttribute(58, "Color", "primary");
                content.AddAttribute<MouseEventArgs>(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnContinue.InvokeAsync()));
                content.CloseComponent();
                content.CloseElement();

                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
