using Microsoft.AspNetCore.Components.Web;

namespace ServiceUI.Components.End
{
    /// <summary>
    /// Closing screen for one game: cover art, localized title, an animated QR code with a phone
    /// icon, and a "next" button. GetString and Ignore come from GamesQrCodeBase.
    /// </summary>
    public class GamesQrCode : GamesQrCodeBase
    {
        /// <summary>
        /// This runs on every render, and Blazor diffs the new frames against the last ones by
        /// sequence number. The numbers must stay fixed literals that rise in source order. Reusing
        /// or computing them makes the diff match the wrong frames.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "games-content");
            // Every element written here carries the same CSS-isolation scope attribute, so the
            // component's isolated stylesheet can match it. An element added without it gets none
            // of those rules.
            __builder.AddAttribute(2, "b-qkfa8cv1pz");
            // Static HTML is added as a single markup frame and is not diffed node by node. srcset
            // lets high-density screens load the @2x cover while others use the 1x file.
            __builder.AddMarkupContent(3, "<div class=\"games-top\" b-qkfa8cv1pz><img class=\"games-top-image\" src=\"images/newDesign/cover_ALT_LAND_OF_WASH.png\" srcset=\"images/newDesign/cover_ALT_LAND_OF_WASH.png 1x, images/newDesign/cover_ALT_LAND_OF_WASH@2x.png 2x\" b-qkfa8cv1pz></div>\n\n    ");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "games-body-container");
            __builder.AddAttribute(6, "b-qkfa8cv1pz");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "id", "games-title_");
            __builder.AddAttribute(9, "b-qkfa8cv1pz");
            __builder.OpenElement(10, "span");
            __builder.AddAttribute(11, "b-qkfa8cv1pz");
            // AddContent inserts plain text, which is HTML-encoded. A localized title cannot
            // inject markup the way a string passed to AddMarkupContent would.
            __builder.AddContent(12, GetString("end.gametitle"));
            __builder.CloseElement();
            __builder.CloseElement();
            // These whitespace frames become text nodes between the blocks and can affect inline
            // spacing.
            __builder.AddMarkupContent(13, "\n\n        ");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "games-flash-me-container");
            __builder.AddAttribute(16, "b-qkfa8cv1pz");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "games-flash-me-row-container");
            __builder.AddAttribute(19, "b-qkfa8cv1pz");
            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "games-flash-me-text");
            __builder.AddAttribute(22, "b-qkfa8cv1pz");
            __builder.OpenElement(23, "span");
            __builder.AddAttribute(24, "b-qkfa8cv1pz");
            __builder.AddContent(25, GetString("optin.flashme"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(26, "\n\n                ");
            // The Animate component renders its own wrapper element. That wrapper does not get
            // this component's scope attribute, so isolated rules for games-flash-me-qr-code only
            // reach it through ::deep.
            __builder.OpenComponent<BlazorAnimate.Animate>(27);
            __builder.AddAttribute(28, "Class", "games-flash-me-qr-code");
            // TypeCheck only enforces the parameter type at compile time. Animation must be an
            // IAnimation, and the (object) cast boxes it for AddAttribute.
            __builder.AddAttribute(29, "Animation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.FlipLeft));
            // Duration is a nullable TimeSpan, so the 0.8-second value is wrapped explicitly.
            __builder.AddAttribute(30, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds(0.8))));
            // The child content is a separate builder, so its sequence numbers are counted apart
            // from the outer ones.
            __builder.AddAttribute(31, "ChildContent", (System.MulticastDelegate)new Microsoft.AspNetCore.Components.RenderFragment((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
                // This img is written in this component's markup, so it does carry the scope
                // attribute and its isolated rules apply directly.
                __builder2.AddMarkupContent(32, "<img class=\"games-flash-me-qr-code-img\" src=\"images/QRCodes/LAND OF WASH.jpeg\" b-qkfa8cv1pz>");
                return;
            } ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(33, "\n                \n                ");
            // The phone-and-scan icon is a fixed SVG. Its geometry is set by these numbers and by
            // the matching isolated CSS classes.
            __builder.AddMarkupContent(34, "<div class=\"games-flash-me-portable-icon\" b-qkfa8cv1pz><div class=\"games-flash-me-scan-icon\" b-qkfa8cv1pz><div class=\"games-BackbtnGroupe_2857\" b-qkfa8cv1pz><svg class=\"games-Rectangle_213\" b-qkfa8cv1pz><rect class=\"games-Rectangle_213_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-qkfa8cv1pz></rect></svg>\n                            <svg class=\"games-Rectangle_214\" b-qkfa8cv1pz><rect class=\"games-Rectangle_214_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-qkfa8cv1pz></rect></svg></div>\n                        <div class=\"games-BackbtnGroupe_2858\" b-qkfa8cv1pz><svg class=\"games-Rectangle_215\" b-qkfa8cv1pz><rect class=\"games-Rectangle_215_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-qkfa8cv1pz></rect></svg>\n                            <svg class=\"games-Rectangle_216\" b-qkfa8cv1pz><rect class=\"games-Rectangle_216_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-qkfa8cv1pz></rect></svg></div>\n                        <div class=\"games-BackbtnGroupe_2859\" b-qkfa8cv1pz><svg class=\"games-Rectangle_217\" b-qkfa8cv1pz><rect class=\"games-Rectangle_217_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-qkfa8cv1pz></rect></svg>\n                            <svg class=\"games-Rectangle_218\" b-qkfa8cv1pz><rect class=\"games-Rectangle_218_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-qkfa8cv1pz></rect></svg></div>\n                        <svg class=\"games-Trac_1099\" viewBox=\"117.869 151.98 67.287 72.449\" b-qkfa8cv1pz><path class=\"games-Trac_1099_b\" d=\"M 183.3137664794922 213.9404602050781 L 179.3373260498047 215.1941223144531 C 179.3845367431641 214.9561157226562 183.8841705322266 191.0750122070312 175.0326385498047 173.1606140136719 C 166.3862762451172 155.6627197265625 146.5000762939453 156.1428833007812 140.2153472900391 157.68994140625 L 139.3658905029297 157.8992309570312 C 130.8488311767578 159.9756469726562 121.8618774414062 162.7435607910156 123.0478210449219 169.3196411132812 C 123.4068908691406 171.3037109375 124.2994384765625 172.7091979980469 125.7787933349609 173.6120300292969 C 128.2881622314453 175.1426696777344 133.9101409912109 176.1665344238281 146.4508209228516 172.3460693359375 L 148.3467254638672 171.7674255371094 L 155.1443634033203 183.2022399902344 L 154.5493621826172 184.4271545410156 C 154.5206146240234 184.4887084960938 151.5188140869141 190.7713623046875 150.8909759521484 198.3835754394531 C 150.0887298583984 208.1256103515625 157.3069915771484 218.0953979492188 164.6648101806641 222.8125 L 158.0415496826172 224.4293212890625 C 139.1627655029297 212.3236389160156 147.1135711669922 189.1935119628906 149.4444427490234 183.5038146972656 L 146.0178985595703 177.7402954101562 C 135.3648834228516 180.7523498535156 127.8716583251953 180.809814453125 123.1463165283203 177.9249572753906 C 120.4030303955078 176.2485961914062 118.6959381103516 173.6571655273438 118.0742340087891 170.2162780761719 C 115.9423980712891 158.4101257324219 130.9534759521484 154.751708984375 138.1697235107422 152.9892272949219 L 139.0068511962891 152.7840270996094 C 146.3133697509766 150.9845886230469 169.4475860595703 150.4552307128906 179.5630340576172 170.922119140625 C 189.1840057373047 190.3897094726562 183.5189666748047 212.8981323242188 183.3137664794922 213.9404602050781 Z\" b-qkfa8cv1pz></path></svg>\n                        <svg class=\"games-Trac_1100\" viewBox=\"100.641 162.498 22.751 22.649\" b-qkfa8cv1pz><path class=\"games-Trac_1100_b\" d=\"M 123.3918151855469 180.2113189697266 L 114.347412109375 184.2882843017578 C 109.4640960693359 186.4898834228516 103.7005615234375 184.3088226318359 101.4989471435547 179.4254913330078 C 99.29734802246094 174.5421600341797 101.4784393310547 168.7786102294922 106.3617553710938 166.5749664306641 L 115.4040985107422 162.4980010986328 L 117.4805450439453 167.1043243408203 L 108.4381866455078 171.1833343505859 C 106.0950164794922 172.2379608154297 105.0485992431641 175.0058441162109 106.1052703857422 177.3490142822266 C 107.1619567871094 179.6922149658203 109.9278106689453 180.7386322021484 112.2709808349609 179.6819610595703 L 121.3133392333984 175.6049957275391 L 123.3918151855469 180.2113189697266 Z\" b-qkfa8cv1pz></path></svg>\n                        <svg class=\"games-Trac_1101\" viewBox=\"98.852 155.048 19.528 21.196\" b-qkfa8cv1pz><path class=\"games-Trac_1101_b\" d=\"M 118.3794250488281 172.7613220214844 L 112.5604705810547 175.3855895996094 C 107.6771545410156 177.5871887207031 101.9115447998047 175.4060974121094 99.70994567871094 170.5227661132812 C 97.50834655761719 165.6394653320312 99.68943786621094 159.8738403320312 104.57275390625 157.6722412109375 L 110.3937530517578 155.0480041503906 L 112.4701843261719 159.6543273925781 L 106.6512451171875 162.2785949707031 C 104.3080749511719 163.3352966308594 103.2595825195312 166.1031799316406 104.3162689208984 168.4463500976562 C 105.3729553222656 170.7895202636719 108.1388092041016 171.8359375 110.4819793701172 170.7792663574219 L 116.3029937744141 168.1549987792969 L 118.3794250488281 172.7613220214844 Z\" b-qkfa8cv1pz></path></svg>\n                        <svg class=\"games-Trac_1102\" viewBox=\"106.851 170.736 17.42 19.868\" b-qkfa8cv1pz><path class=\"games-Trac_1102_b\" d=\"M 124.2712173461914 188.0717926025391 L 120.5594711303711 189.7460784912109 C 115.676155090332 191.9476776123047 109.9105453491211 189.7665863037109 107.7089462280273 184.8832550048828 C 105.5073471069336 179.9999542236328 107.6884384155273 174.2343292236328 112.5717544555664 172.0327301025391 L 115.4484024047852 170.7359771728516 L 117.5268936157227 175.3423309326172 L 114.6481857299805 176.6390838623047 C 112.3070755004883 177.6957855224609 111.2585830688477 180.4636688232422 112.3152694702148 182.8068389892578 C 113.371955871582 185.1500091552734 116.137809753418 186.1964263916016 118.4809799194336 185.1397552490234 L 122.1947708129883 183.4654693603516 L 124.2712173461914 188.0717926025391 Z\" b-qkfa8cv1pz></path></svg>\n                        <svg class=\"games-Trac_1103\" viewBox=\"112.679 177.485 13.709 18.572\" b-qkfa8cv1pz><path class=\"games-Trac_1103_b\" d=\"M 126.3874664306641 195.1983032226562 C 121.504150390625 197.39990234375 115.7385406494141 195.2188415527344 113.5369415283203 190.3355102539062 C 111.3353576660156 185.4521789550781 113.5164184570312 179.6865844726562 118.3997497558594 177.4850158691406 L 120.4761810302734 182.09130859375 C 118.1330108642578 183.1480102539062 117.0865936279297 185.9158935546875 118.1432800292969 188.2590637207031 C 119.1999664306641 190.6022644042969 121.9658050537109 191.648681640625 124.3089752197266 190.5920104980469 L 126.3874664306641 195.1983032226562 Z\" b-qkfa8cv1pz></path></svg>\n                        <svg class=\"games-Trac_1104\" viewBox=\"96.431 124.964 85.707 129.1\" b-qkfa8cv1pz><path class=\"games-Trac_1104_b\" d=\"M 174.3798828125 243.5917358398438 L 153.7550354003906 252.8926086425781 C 147.0845642089844 255.8985290527344 139.2117614746094 252.9193115234375 136.2037963867188 246.2508850097656 L 97.60298919677734 160.6429748535156 C 94.59503936767578 153.9745788574219 97.57631683349609 146.1017761230469 104.2447128295898 143.0938110351562 L 141.8524475097656 126.1355590820312 C 148.5208435058594 123.129638671875 156.3936462402344 126.10888671875 159.4016418457031 132.7772827148438 L 182.1377868652344 183.1985778808594 L 177.5293884277344 185.2750244140625 L 154.7952880859375 134.8557739257812 C 152.9322509765625 130.7254638671875 148.0592041015625 128.880859375 143.9288940429688 130.7418518066406 L 106.321159362793 147.7001342773438 C 102.1928939819336 149.5611267089844 100.3483200073242 154.4362487792969 102.2093276977539 158.5665588378906 L 140.8121643066406 244.1723937988281 C 142.6731872558594 248.3027038574219 147.5483093261719 250.1473083496094 151.6765441894531 248.2862854003906 L 172.3013916015625 238.9854125976562 L 174.3798828125 243.5917358398438 Z\" b-qkfa8cv1pz></path></svg>\n                        <svg class=\"games-Rectangle_219\" b-qkfa8cv1pz><rect class=\"games-Rectangle_219_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"58.116\" height=\"5.053\" b-qkfa8cv1pz></rect></svg>\n                        <svg class=\"games-Rectangle_220\" b-qkfa8cv1pz><rect class=\"games-Rectangle_220_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"34.426\" height=\"5.053\" b-qkfa8cv1pz></rect></svg>\n                        <svg class=\"games-Trac_1105\" viewBox=\"124.75 184.811 17.326 15.528\" b-qkfa8cv1pz><path class=\"games-Trac_1105_b\" d=\"M 139.3958435058594 200.3391265869141 C 123.7240905761719 194.4073333740234 124.9818420410156 187.2813873291016 124.75 186.7089080810547 L 129.4342956542969 184.8109893798828 C 129.4835205078125 184.9300079345703 128.5355834960938 193.5045318603516 142.0755310058594 198.6279144287109 L 139.3958435058594 200.3391265869141 Z\" b-qkfa8cv1pz></path></svg>\n                        <svg class=\"games-Ellipse_71\" b-qkfa8cv1pz><ellipse class=\"games-Ellipse_71_b\" rx=\"5.437490463256836\" ry=\"5.437490463256836\" cx=\"5.437490463256836\" cy=\"5.437490463256836\" b-qkfa8cv1pz></ellipse></svg></div></div>");
            // This closes the row container opened at sequence 17.
            __builder.CloseElement();
            // This closes the flash-me container opened at sequence 14.
            __builder.CloseElement();
            __builder.AddMarkupContent(35, "\n\n        ");
            __builder.OpenElement(36, "div");
            __builder.AddAttribute(37, "class", "games-validation");
            __builder.AddAttribute(38, "b-qkfa8cv1pz");
            // The button is a child component, so it also falls outside this component's CSS
            // scope.
            __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(39);
            __builder.AddAttribute(40, "id", "games-next-button");
            // The label is read through GetString each time the page renders.
            __builder.AddAttribute(41, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString("global.next")));
            __builder.AddAttribute(42, "Style", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
            __builder.AddAttribute(43, "Color", "primary");
            // Passing this as the receiver makes Blazor re-render this component once the click
            // handler's task completes.
            __builder.AddAttribute<MouseEventArgs>(44, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>((object)this, new System.Func<System.Threading.Tasks.Task>(Ignore))));
            __builder.CloseComponent();
            // This closes the validation block.
            __builder.CloseElement();
            // This closes the body container opened at sequence 4.
            __builder.CloseElement();
            // This closes the outer games-content div. Every OpenElement must be matched by a
            // CloseElement in reverse order, or the tree nests incorrectly.
            __builder.CloseElement();
        }
    }
}
