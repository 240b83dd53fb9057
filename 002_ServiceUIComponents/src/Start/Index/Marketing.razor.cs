using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Services.Configuration.UiConfiguration;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Loads the configured marketing image from disk and exposes it as Base64 text for the page to
    /// embed.
    /// </summary>
    public class MarketingBase : ServiceUIComponentBase
    {
        [Parameter] public string TouchScreenText { get; set; }
        [Inject] IOptions<UiConfiguration> _uiConfiguration { get; set; }
        [Inject] protected ILogger<MarketingBase> Logger { get; set; }
        public string Base64Image { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                try
                {
                    // Path.Combine returns its second argument alone when that argument is rooted,
                    // so an absolute MarketingPageImage bypasses the Marketing folder. A null name
                    // throws here and is logged by the catch below.
                    var marketingImglPath = Environment.OSVersion.Platform == PlatformID.Unix
                       ? Path.Combine("/draveza/configuration/services/ui/images/newDesign/Marketing", _uiConfiguration.Value.MarketingPageImage)
                       : Path.Combine("E:/draveza/configuration/services/ui/images/newDesign/Marketing", _uiConfiguration.Value.MarketingPageImage);

                    if (File.Exists(marketingImglPath))
                    {
                        // The whole file is read into memory, and Base64 grows it by a third. For
                        // example, a 300 KB image becomes a 400 KB string.
                        var bytes = File.ReadAllBytes(marketingImglPath);
                        Base64Image = Convert.ToBase64String(bytes);
                        await InvokeAsync(StateHasChanged);
                    }
                    else
                    {
                        // When the file is missing, Base64Image stays null and only a warning is
                        // logged.
                        Logger.LogWarning("MarketingPageImage file does not exist");
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged, not rethrown, so the page still renders without the
                    // image.
                    Logger.LogError(e, "MarketingPageImage load error: ");
                }
            }
        }
    }

    /// <summary>
    /// Reached at /teldazo. Shows a pass button when TouchScreenText is empty, which is the
    /// inherited default, and a touch-to-continue prompt otherwise.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/teldazo")]
    public class Teldazo : TeldazoBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "teldazo-content");
            builder.AddMarkupContent(2, "<div class=\"teldazo-items-image\"><img class=\"teldazo-image\" src=\"images/newDesign/teldazo.png\"></div>\r\n\r\n\r\n    ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "teldazo-footer");
            if (string.IsNullOrEmpty(TouchScreenText))
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "teldazo-btn");
                builder.OpenComponent<DravezaButton>(7);
                builder.AddAttribute(8, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GetString("global.pass")));
                builder.AddAttribute(9, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ButtonStyle>(ButtonStyle.Filled));
                builder.AddAttribute(10, "Color", "primary");
                builder.AddAttribute(11, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>(this, NextStep)));
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<ServiceUI.Components.Shared.Common.Template.TouchScreenToContinue>(12);
                builder.AddAttribute(13, "TouchScreenText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(TouchScreenText));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
