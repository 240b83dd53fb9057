using Microsoft.AspNetCore.Components;
using ServiceUI.Components.Shared;
using System;
using Microsoft.AspNetCore.Components.Web;
using BlazorAnimate;

using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.End
{
    /// <summary>
    /// Holds only the screen's markup; GetString and Ignore are inherited from
    /// NewsLetterQrCodeBase, which this class does not override.
    /// </summary>
    public class NewsLetterQrCode : NewsLetterQrCodeBase
    {
        /// <summary>
        /// Each sequence number is a fixed literal that Blazor's diff uses to match frames between
        /// renders, so they must stay constant and rise through the method. Computing them, or
        /// reusing one inside a loop, makes the diff rebuild or mismatch nodes. Each
        /// OpenElement/OpenComponent must be matched by a Close call in the same order, or the
        /// builder throws.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "news-letter-content");
            // A valueless attribute that marks the element for CSS isolation. Scoped selectors in
            // the component's stylesheet only match elements carrying this exact identifier, so it
            // must stay in step with that stylesheet.
            __builder.AddAttribute(2, "b-hh6fduatc3");
            // Raw markup is inserted without HTML encoding and bypasses the builder's attribute
            // handling, so the isolation attribute has to be written into the string by hand on
            // every tag.
            __builder.AddMarkupContent(3, "<div class=\"new-letter-top\" b-hh6fduatc3><img class=\"news-letter-top-image\" src=\"images/newDesign/FOND_BLEU_DEGRADE.png\" b-hh6fduatc3>\n        <img class=\"news-letter-top-image-hand\" src=\"images/newDesign/main_msg.png\" b-hh6fduatc3></div>\n\n    ");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "news-letter-body-container");
            __builder.AddAttribute(6, "b-hh6fduatc3");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "id", "news-letter-title_");
            __builder.AddAttribute(9, "b-hh6fduatc3");
            __builder.OpenElement(10, "span");
            __builder.AddAttribute(11, "b-hh6fduatc3");
            // AddContent HTML-encodes the string, so localized text with markup characters shows
            // as literal text rather than as HTML.
            __builder.AddContent(12, GetString("optin.title"));
            __builder.CloseElement();
            __builder.CloseElement();
            // Whitespace-only markup is kept as its own frame with its own sequence number;
            // dropping it changes spacing between inline elements.
            __builder.AddMarkupContent(13, "\n\n\n        ");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "news-letter-flash-me-container");
            __builder.AddAttribute(16, "b-hh6fduatc3");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "news-letter-flash-me-row-container");
            __builder.AddAttribute(19, "b-hh6fduatc3");
            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "news-letter-flash-me-text");
            __builder.AddAttribute(22, "b-hh6fduatc3");
            __builder.OpenElement(23, "span");
            __builder.AddAttribute(24, "b-hh6fduatc3");
            __builder.AddContent(25, GetString("optin.flashme"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(26, "\n\n                ");
            // Component parameters are passed by name, so "Class", "Animation", "Duration" and
            // "ChildContent" must match the Animate component's parameter names exactly, including
            // case.
            __builder.OpenComponent<BlazorAnimate.Animate>(27);
            __builder.AddAttribute(28, "Class", "news-letter-flash-me-qr-code");
            __builder.AddAttribute(29, "Animation", BlazorAnimate.Animations.FlipLeft);
            // 0.8 seconds is how long the flip-left entry animation of the QR code runs.
            __builder.AddAttribute(30, "Duration", new TimeSpan?(TimeSpan.FromSeconds(0.8)));
            // The child fragment renders through its own builder but keeps drawing sequence
            // numbers from the same series, so 32 stays unique here.
            __builder.AddAttribute(31, "ChildContent", (RenderFragment)((__builder2) => {
                // The QR image comes from a fixed static path, so every visitor sees the same
                // code.
                __builder2.AddMarkupContent(32, "<img class=\"news-letter-flash-me-qr-code-img\" src=\"images/QRCodes/NewsLetter_QRCode.png\" b-hh6fduatc3>");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(33, "\n\n                ");
            // The phone-scanning illustration is one static markup frame. Edits inside it need no
            // sequence changes, but each tag must keep the isolation attribute for its scoped
            // styles to apply.
            __builder.AddMarkupContent(34, "<div class=\"news-letter-flash-me-portable-icon\" b-hh6fduatc3><div class=\"news-letter-flash-me-scan-icon\" b-hh6fduatc3><div class=\"news-letter-BackbtnGroupe_2857\" b-hh6fduatc3><svg class=\"news-letter-Rectangle_213\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_213_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-hh6fduatc3></rect></svg>\n                            <svg class=\"news-letter-Rectangle_214\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_214_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-hh6fduatc3></rect></svg></div>\n                        <div class=\"news-letter-BackbtnGroupe_2858\" b-hh6fduatc3><svg class=\"news-letter-Rectangle_215\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_215_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-hh6fduatc3></rect></svg>\n                            <svg class=\"news-letter-Rectangle_216\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_216_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-hh6fduatc3></rect></svg></div>\n                        <div class=\"news-letter-BackbtnGroupe_2859\" b-hh6fduatc3><svg class=\"news-letter-Rectangle_217\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_217_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-hh6fduatc3></rect></svg>\n                            <svg class=\"news-letter-Rectangle_218\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_218_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"3.825\" height=\"13.115\" b-hh6fduatc3></rect></svg></div>\n                        <svg class=\"news-letter-Trac_1099\" viewBox=\"117.869 151.98 67.287 72.449\" b-hh6fduatc3><path class=\"news-letter-Trac_1099_b\" d=\"M 183.3137664794922 213.9404602050781 L 179.3373260498047 215.1941223144531 C 179.3845367431641 214.9561157226562 183.8841705322266 191.0750122070312 175.0326385498047 173.1606140136719 C 166.3862762451172 155.6627197265625 146.5000762939453 156.1428833007812 140.2153472900391 157.68994140625 L 139.3658905029297 157.8992309570312 C 130.8488311767578 159.9756469726562 121.8618774414062 162.7435607910156 123.0478210449219 169.3196411132812 C 123.4068908691406 171.3037109375 124.2994384765625 172.7091979980469 125.7787933349609 173.6120300292969 C 128.2881622314453 175.1426696777344 133.9101409912109 176.1665344238281 146.4508209228516 172.3460693359375 L 148.3467254638672 171.7674255371094 L 155.1443634033203 183.2022399902344 L 154.5493621826172 184.4271545410156 C 154.5206146240234 184.4887084960938 151.5188140869141 190.7713623046875 150.8909759521484 198.3835754394531 C 150.0887298583984 208.1256103515625 157.3069915771484 218.0953979492188 164.6648101806641 222.8125 L 158.0415496826172 224.4293212890625 C 139.1627655029297 212.3236389160156 147.1135711669922 189.1935119628906 149.4444427490234 183.5038146972656 L 146.0178985595703 177.7402954101562 C 135.3648834228516 180.7523498535156 127.8716583251953 180.809814453125 123.1463165283203 177.9249572753906 C 120.4030303955078 176.2485961914062 118.6959381103516 173.6571655273438 118.0742340087891 170.2162780761719 C 115.9423980712891 158.4101257324219 130.9534759521484 154.751708984375 138.1697235107422 152.9892272949219 L 139.0068511962891 152.7840270996094 C 146.3133697509766 150.9845886230469 169.4475860595703 150.4552307128906 179.5630340576172 170.922119140625 C 189.1840057373047 190.3897094726562 183.5189666748047 212.8981323242188 183.3137664794922 213.9404602050781 Z\" b-hh6fduatc3></path></svg>\n                        <svg class=\"news-letter-Trac_1100\" viewBox=\"100.641 162.498 22.751 22.649\" b-hh6fduatc3><path class=\"news-letter-Trac_1100_b\" d=\"M 123.3918151855469 180.2113189697266 L 114.347412109375 184.2882843017578 C 109.4640960693359 186.4898834228516 103.7005615234375 184.3088226318359 101.4989471435547 179.4254913330078 C 99.29734802246094 174.5421600341797 101.4784393310547 168.7786102294922 106.3617553710938 166.5749664306641 L 115.4040985107422 162.4980010986328 L 117.4805450439453 167.1043243408203 L 108.4381866455078 171.1833343505859 C 106.0950164794922 172.2379608154297 105.0485992431641 175.0058441162109 106.1052703857422 177.3490142822266 C 107.1619567871094 179.6922149658203 109.9278106689453 180.7386322021484 112.2709808349609 179.6819610595703 L 121.3133392333984 175.6049957275391 L 123.3918151855469 180.2113189697266 Z\" b-hh6fduatc3></path></svg>\n                        <svg class=\"news-letter-Trac_1101\" viewBox=\"98.852 155.048 19.528 21.196\" b-hh6fduatc3><path class=\"news-letter-Trac_1101_b\" d=\"M 118.3794250488281 172.7613220214844 L 112.5604705810547 175.3855895996094 C 107.6771545410156 177.5871887207031 101.9115447998047 175.4060974121094 99.70994567871094 170.5227661132812 C 97.50834655761719 165.6394653320312 99.68943786621094 159.8738403320312 104.57275390625 157.6722412109375 L 110.3937530517578 155.0480041503906 L 112.4701843261719 159.6543273925781 L 106.6512451171875 162.2785949707031 C 104.3080749511719 163.3352966308594 103.2595825195312 166.1031799316406 104.3162689208984 168.4463500976562 C 105.3729553222656 170.7895202636719 108.1388092041016 171.8359375 110.4819793701172 170.7792663574219 L 116.3029937744141 168.1549987792969 L 118.3794250488281 172.7613220214844 Z\" b-hh6fduatc3></path></svg>\n                        <svg class=\"news-letter-Trac_1102\" viewBox=\"106.851 170.736 17.42 19.868\" b-hh6fduatc3><path class=\"news-letter-Trac_1102_b\" d=\"M 124.2712173461914 188.0717926025391 L 120.5594711303711 189.7460784912109 C 115.676155090332 191.9476776123047 109.9105453491211 189.7665863037109 107.7089462280273 184.8832550048828 C 105.5073471069336 179.9999542236328 107.6884384155273 174.2343292236328 112.5717544555664 172.0327301025391 L 115.4484024047852 170.7359771728516 L 117.5268936157227 175.3423309326172 L 114.6481857299805 176.6390838623047 C 112.3070755004883 177.6957855224609 111.2585830688477 180.4636688232422 112.3152694702148 182.8068389892578 C 113.371955871582 185.1500091552734 116.137809753418 186.1964263916016 118.4809799194336 185.1397552490234 L 122.1947708129883 183.4654693603516 L 124.2712173461914 188.0717926025391 Z\" b-hh6fduatc3></path></svg>\n                        <svg class=\"news-letter-Trac_1103\" viewBox=\"112.679 177.485 13.709 18.572\" b-hh6fduatc3><path class=\"news-letter-Trac_1103_b\" d=\"M 126.3874664306641 195.1983032226562 C 121.504150390625 197.39990234375 115.7385406494141 195.2188415527344 113.5369415283203 190.3355102539062 C 111.3353576660156 185.4521789550781 113.5164184570312 179.6865844726562 118.3997497558594 177.4850158691406 L 120.4761810302734 182.09130859375 C 118.1330108642578 183.1480102539062 117.0865936279297 185.9158935546875 118.1432800292969 188.2590637207031 C 119.1999664306641 190.6022644042969 121.9658050537109 191.648681640625 124.3089752197266 190.5920104980469 L 126.3874664306641 195.1983032226562 Z\" b-hh6fduatc3></path></svg>\n                        <svg class=\"news-letter-Trac_1104\" viewBox=\"96.431 124.964 85.707 129.1\" b-hh6fduatc3><path class=\"news-letter-Trac_1104_b\" d=\"M 174.3798828125 243.5917358398438 L 153.7550354003906 252.8926086425781 C 147.0845642089844 255.8985290527344 139.2117614746094 252.9193115234375 136.2037963867188 246.2508850097656 L 97.60298919677734 160.6429748535156 C 94.59503936767578 153.9745788574219 97.57631683349609 146.1017761230469 104.2447128295898 143.0938110351562 L 141.8524475097656 126.1355590820312 C 148.5208435058594 123.129638671875 156.3936462402344 126.10888671875 159.4016418457031 132.7772827148438 L 182.1377868652344 183.1985778808594 L 177.5293884277344 185.2750244140625 L 154.7952880859375 134.8557739257812 C 152.9322509765625 130.7254638671875 148.0592041015625 128.880859375 143.9288940429688 130.7418518066406 L 106.321159362793 147.7001342773438 C 102.1928939819336 149.5611267089844 100.3483200073242 154.4362487792969 102.2093276977539 158.5665588378906 L 140.8121643066406 244.1723937988281 C 142.6731872558594 248.3027038574219 147.5483093261719 250.1473083496094 151.6765441894531 248.2862854003906 L 172.3013916015625 238.9854125976562 L 174.3798828125 243.5917358398438 Z\" b-hh6fduatc3></path></svg>\n                        <svg class=\"news-letter-Rectangle_219\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_219_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"58.116\" height=\"5.053\" b-hh6fduatc3></rect></svg>\n                        <svg class=\"news-letter-Rectangle_220\" b-hh6fduatc3><rect class=\"news-letter-Rectangle_220_b\" rx=\"0\" ry=\"0\" x=\"0\" y=\"0\" width=\"34.426\" height=\"5.053\" b-hh6fduatc3></rect></svg>\n                        <svg class=\"news-letter-Trac_1105\" viewBox=\"124.75 184.811 17.326 15.528\" b-hh6fduatc3><path class=\"news-letter-Trac_1105_b\" d=\"M 139.3958435058594 200.3391265869141 C 123.7240905761719 194.4073333740234 124.9818420410156 187.2813873291016 124.75 186.7089080810547 L 129.4342956542969 184.8109893798828 C 129.4835205078125 184.9300079345703 128.5355834960938 193.5045318603516 142.0755310058594 198.6279144287109 L 139.3958435058594 200.3391265869141 Z\" b-hh6fduatc3></path></svg>\n                        <svg class=\"news-letter-Ellipse_71\" b-hh6fduatc3><ellipse class=\"news-letter-Ellipse_71_b\" rx=\"5.437490463256836\" ry=\"5.437490463256836\" cx=\"5.437490463256836\" cy=\"5.437490463256836\" b-hh6fduatc3></ellipse></svg></div></div>");
            // Closes the row container; the next call closes the flash-me container. The QR code,
            // the text and the illustration therefore share one row.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(35, "\n\n        ");
            __builder.OpenElement(36, "div");
            __builder.AddAttribute(37, "class", "news-letter-validation");
            __builder.AddAttribute(38, "b-hh6fduatc3");
            __builder.OpenComponent<ServiceUI.Components.Shared.DravezaButton>(39);
            __builder.AddAttribute(40, "id", "news-letter-next-button");
            __builder.AddAttribute(41, "Text", GetString("global.next"));
            __builder.AddAttribute(42, "Style", ServiceUI.Components.Shared.ButtonStyle.Filled);
            __builder.AddAttribute(43, "Color", "primary");
            // Creating the callback with this component as receiver means the component re-renders
            // after the handler runs, whatever the handler does.
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(44, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Ignore));
            __builder.CloseComponent();
            __builder.CloseElement();
            // These last two closes end the body container and then the outermost
            // news-letter-content div opened first.
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
