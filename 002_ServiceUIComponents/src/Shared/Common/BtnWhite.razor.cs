using Microsoft.AspNetCore.Components;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// White choice button. Data is the label. Price is shown under a separator only when it is not
    /// empty.
    /// </summary>
    public class BtnWhite : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "btn-white choix ");
            __builder.AddAttribute(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnclickFunc));
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "id", "n__Kg_-_5");
            __builder.OpenElement(5, "span");
            // fontSize already ends in a semicolon, so this gives for example "font-size: 0.7em;".
            __builder.AddAttribute(6, "style", "font-size: "+fontSize);
            __builder.AddContent(7, Data);
            __builder.CloseElement();
            __builder.CloseElement();
            // Null and "" both leave out the separator and the price block.
            if (!string.IsNullOrEmpty(Price))
            {
                __builder.AddMarkupContent(8, "<div class=\"Rectangle_381\"></div>\n        ");
                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "id", "Machine_N3");
                __builder.OpenElement(11, "span");
                __builder.AddContent(12, Price);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        [Parameter] public EventCallback OnclickFunc { get; set; }
        [Parameter] public string Data { get; set; }
        [Parameter] public string Price { get; set; }
        [Parameter] public bool ReduceTextSize { get; set; }

        /// <summary>
        /// The semicolon is part of the value because the style attribute above adds none.
        /// </summary>
        public string fontSize => ReduceTextSize ? "0.7em;" : "1em;";
    }
}
