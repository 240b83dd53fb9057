using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Models.Configuration;
using draveza.service.client;
using ServiceUI.Models.Order;
using ServiceUI.Services.Configuration.UiConfiguration;

namespace ServiceUI.Components
{
    public class DryChooseDurationBase : ServiceUIComponentBase
    {
        [Inject] protected ILogger<DryChooseDurationBase> Logger { get; set; }
        
        [Inject] protected IHardwareClient HardwareClient{ get; set; }
        
        [Inject] protected IOptions<UiConfiguration> UiCOnfiguration { get; set; }

        protected IList<AddOn> programs;

        public bool SmallTextSize;

        public string SelectedDuration { get; set; }

        protected override async Task OnInitializedAsync()
        {
            base.OnInitialized();
            try
            {
                IsLoading = true;
                Logger.LogInformation("Begin dry choose duration");
                
                // Clearing first means a duration chosen on an earlier visit never stays in the
                // basket next to a new one.
                Basket.Addons.Clear();
                int maxRemainingTimeForDryer = await HardwareClient.GetDryerAvailableRemainingTime(Basket.Machine.Id); 
                
                // Add-on names are durations parsed as numbers, and only those that fit in the
                // dryer's remaining time are offered. With 45 remaining, "30" and "45" are kept
                // and "60" is dropped. A non-numeric name throws and leads to the unavailable
                // page.
                programs = Basket.Program.AddOns
                    .Where(p => double.Parse(p.Name) <= maxRemainingTimeForDryer)
                    .ToList();
                // A unit label longer than three characters switches the buttons to the smaller
                // text size.
                SmallTextSize = GetString("drychooseduration.min").Length > 3;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to initialize component DryChooseDuration");
                GoToUnavailable();
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            
            if (firstRender)
            {
                IsLoading = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        protected async Task<bool> ChooseDurationAsync(string name)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(name))
                {
                    Logger.LogInformation("User click on: dry duration " + name);

                    SelectedDuration = name;
                    // First throws when the name is not among the offered programs, and that ends
                    // on the unavailable page.
                    decimal price = programs.First(p => p.Name == SelectedDuration).Price;
                    Basket.Addons.Clear();
                    Basket.Addons.Add(new AddonChoice(SelectedDuration, true, price));

                    Context.CurrentTransaction.Duration = SelectedDuration;
                    SavedPrice = price;
                    var marketingPath = GetMarketingPath();

                    // The marketing step is used only when it is enabled and its file exists on
                    // disk. Otherwise the ordinary next step follows.
                    return UiCOnfiguration.Value.DisplayMarketingPage && System.IO.File.Exists(marketingPath)
                        ? await NavigateToNextStep("NextMarketingPage")
                        : await NavigateToNextStep("Next");
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, $"Unable to choose duration {name}");
                GoToUnavailable();
            }

            // Reached for a blank name or after an error.
            return false;
        }
    }
}
