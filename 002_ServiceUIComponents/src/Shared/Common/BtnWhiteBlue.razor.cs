using Microsoft.AspNetCore.Components;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Choice button with label, optional price and a machine info line. Available only changes the
    /// CSS class, and OnclickFunc is wired either way.
    /// </summary>
    public class BtnWhiteBlue : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "btn-whiteBlue " + (Available ? "choix" : "choix choice-unavailable"));
            __builder.AddAttribute(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnclickFunc));
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "id", "n__Kg_-_5");
            __builder.OpenElement(5, "span");
            __builder.AddAttribute(6, "style", "font-size: "+ fontSize);
            __builder.AddContent(7, Data);
            __builder.AddContent(8, " ");
            // With Data "Wash" and Price "3", the text is "Wash -  3", which HTML shows as "Wash -
            // 3". With an empty Price only spaces follow the label.
            __builder.AddContent(9, string.IsNullOrEmpty(Price) ? "" : "- ");
            __builder.AddContent(10, " ");
            __builder.OpenElement(11, "span");
            __builder.AddAttribute(12, "style", "font-style:normal;font-weight:normal;");
            __builder.AddContent(13, Price);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(14, "\n    <div class=\"Rectangle_381\"></div>\n    ");
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "id", "Machine_N3");
            __builder.OpenElement(17, "span");
            // The machine info line is always rendered, as an empty span when MachineInfo is null.
            __builder.AddContent(18, MachineInfo);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        [Parameter] public EventCallback OnclickFunc { get; set; }
        [Parameter] public string Data { get; set; }
        [Parameter] public string Price { get; set; }
        [Parameter] public string MachineInfo { get; set; }
        [Parameter] public bool Available { get; set; }
        [Parameter] public bool ReduceTextSize { get; set; }

        /// <summary>
        /// The default is 0.95em here, against 1em in BtnWhite.
        /// </summary>
        public string fontSize => ReduceTextSize ? "0.7em;" : "0.95em;";
    }
}
