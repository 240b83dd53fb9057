using Microsoft.AspNetCore.Components;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Dryer icon: three wavy strokes whose width can be set, plus two fixed paths.
    /// </summary>
    public class DryerIcon : ComponentBase
    {
        /// <summary>
        /// The value goes straight into stroke-width, so any CSS length works. For example, "6px"
        /// gives "stroke-width:6px;".
        /// </summary>
        [Parameter] public string HeatTickness { get; set; } = "4px";

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "dryer-icon");
            // The strokes are built one element at a time rather than as fixed markup, so their
            // style can follow HeatTickness.
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "Groupe_1388");
            __builder.OpenElement(4, "svg");
            __builder.AddAttribute(5, "class", "heat-stroke Trac_1017");
            // All three strokes have the same path shape and a 5.556 by 36.012 viewBox, shifted in
            // x to 125.54, 164.71 and 207. That puts them 39.17 and then 42.29 apart.
            __builder.AddAttribute(6, "viewBox", "164.71 213.16 5.556 36.012");
            __builder.OpenElement(7, "path");
            __builder.AddAttribute(8, "id", "Trac_1017");
            __builder.AddAttribute(9, "style", "stroke-width:" + HeatTickness + ";");
            __builder.AddAttribute(10, "d", "M 164.7100219726562 213.1600189208984 C 164.7100219726562 213.1600189208984 172.2761383056641 220.7509765625 168.3902740478516 230.6642303466797 C 164.5043792724609 240.5774993896484 165.8233184814453 245.2008209228516 170.2658233642578 249.1717987060547");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\n        ");
            __builder.OpenElement(12, "svg");
            __builder.AddAttribute(13, "class", "heat-stroke Trac_1018");
            __builder.AddAttribute(14, "viewBox", "207 213.16 5.556 36.012");
            __builder.OpenElement(15, "path");
            __builder.AddAttribute(16, "id", "Trac_1018");
            __builder.AddAttribute(17, "style", "stroke-width:" + HeatTickness + ";");
            __builder.AddAttribute(18, "d", "M 207.0000152587891 213.1600189208984 C 207.0000152587891 213.1600189208984 214.5661315917969 220.7509765625 210.6766967773438 230.6642303466797 C 206.7872772216797 240.5774993896484 208.1097717285156 245.2008209228516 212.5558471679688 249.1717987060547");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\n        ");
            __builder.OpenElement(20, "svg");
            __builder.AddAttribute(21, "class", "heat-stroke Trac_1019");
            __builder.AddAttribute(22, "viewBox", "125.54 213.16 5.556 36.012");
            __builder.OpenElement(23, "path");
            __builder.AddAttribute(24, "id", "Trac_1019");
            __builder.AddAttribute(25, "style", "stroke-width:"+ HeatTickness + ";");
            __builder.AddAttribute(26, "d", "M 125.5399932861328 213.1600189208984 C 125.5399932861328 213.1600189208984 133.1061248779297 220.7509765625 129.2167053222656 230.6642303466797 C 125.3272705078125 240.5774993896484 126.6497497558594 245.2008209228516 131.0958251953125 249.1717987060547");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(27, "\n    ");
            // These two paths are fixed markup, and HeatTickness does not change them.
            __builder.AddMarkupContent(28, "<svg class=\"Trac_339\" viewBox=\"125.8 102.46 71.073 66.535\"><path id=\"Trac_339\" d=\"M 165.1658172607422 168.8603515625 C 177.0113983154297 168.8142395019531 185.1057739257812 168.8142395019531 184.9249572753906 168.9950714111328 L 184.9249572753906 127.2998504638672 L 196.8733673095703 120.6945648193359 L 184.9249572753906 102.4599990844727 L 173.3807830810547 102.4599990844727 C 171.6261444091797 107.6227111816406 166.7787780761719 111.0949325561523 161.3260498046875 111.0949325561523 C 155.8733215332031 111.0949325561523 151.0259399414062 107.6227111816406 149.2712860107422 102.4599990844727 L 137.7483978271484 102.4599990844727 L 125.8000106811523 120.6945648193359 L 137.7483978271484 127.2998504638672 L 137.7483978271484 133.4974060058594\"></path></svg>\n    ");
            __builder.AddMarkupContent(29, "<svg class=\"Trac_340\" viewBox=\"180.41 105.11 32.324 12.764\"><path id=\"Trac_340\" d=\"M 212.7344207763672 105.1100082397461 C 211.5679473876953 112.3393020629883 204.7712097167969 117.8738555908203 196.5633392333984 117.8738555908203 C 188.3554840087891 117.8738555908203 181.6332092285156 112.3854064941406 180.4100036621094 105.2163696289062\"></path></svg>");
            __builder.CloseElement();
        }
    }
}
