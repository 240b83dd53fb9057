namespace ServiceUI.Components.Other;

using System;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using ServiceUI.Components.Start.Index;
using System.IO;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using ServiceUI.Services.Configuration.UiConfiguration;
public class MarketingPageBase : ServiceUIComponentBase
{
    [Parameter]
    public EventCallback Ignore { get; set; }
    protected async Task GoToNextPage()
    {
        await NavigateToNextStep("Next");
    }
    public string Base64Image { get; set; }
    [Inject]
    private IOptions<UiConfiguration> _uiConfiguration { get; set; }
    [Inject]
    protected ILogger<MarketingBase> Logger { get; set; }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        // Runs only on the first render. StateHasChanged below causes later renders, and those
        // must not reload the file.
        if (firstRender)
        {
            try
            {
                // If MarketingPageImage is a rooted path, Path.Combine drops the base folder.
                string localMRPath = Environment.OSVersion.Platform == PlatformID.Unix
                    ? Path.Combine("/draveza/configuration/services/ui/images/newDesign/Marketing", _uiConfiguration.Value.MarketingPageImage)
                    : Path.Combine("E:/draveza/configuration/services/ui/images/newDesign/Marketing", _uiConfiguration.Value.MarketingPageImage);
                if (File.Exists(localMRPath))
                {
                    var imgData = File.ReadAllBytes(localMRPath);
                    // The markup embeds this as a JPEG data URI.
                    Base64Image = Convert.ToBase64String(imgData);
                }
                else
                {
                    Logger.LogWarning("MarketingPageImage file does not exist");
                    // A missing image skips the page rather than showing it empty.
                    await GoToNextPage();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "MarketingPageImage load error: ");
                await GoToNextPage();
            }
            finally
            {
                // Clears the loader on every outcome, then re-renders to show Base64Image.
                IsLoading = false;
                await InvokeAsync(StateHasChanged);
            }
        }
    }
}
