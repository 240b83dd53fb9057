using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using draveza.model;
using ServiceUI.Models.Configuration;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using draveza.service.client;
using ServiceUI.Services.Tools;

namespace ServiceUI.Components
{
    public class DryChooseTemperatureBase : ServiceUIComponentBase
    {

        [Inject] protected ILogger<DryChooseTemperatureBase> Logger { get; set; }
        
        [Inject] protected IHardwareClient HardwareClient { get; set; }

        protected List<string> temperatures;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            IsLoading = true;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                try 
                {
                    Logger.LogInformation("Begin dry choose temperature");
                    
                    // The program is reset on every visit so a program and price from an earlier
                    // pass are not kept.
                    Basket.Program = null;
                    // Lists the enabled programs as lower-case temperatures, ordered by descending
                    // Id. ChooseDryTemperature checks choices against this list.
                    temperatures = Basket.Machine.Programs
                        .Where(p => !p.Disabled)
                        .OrderByDescending(p => p.Id)
                        .Select(p => p.Temperature.ToLower())
                        .ToList();

                    // Order matters here. A started cycle takes precedence over the
                    // single-temperature skip, and each check returns true once it has navigated.
                    var navigating = await NextPageForElectroluxWhenCycleStatedAsync();

                    if (!navigating)
                    {
                        navigating = await NavigateOnOneTemp();
                    }

                    // If we're not navigating somewhere else, we can start this page
                    if (!navigating)
                    {
                        IsLoading = false;
                        await InvokeAsync(StateHasChanged);
                    }

                    // Display a message if there is no programs available to the user
                    if (!navigating && temperatures.Count == 0)
                    {
                        navigating = true;
                        Logger.LogCritical("No temperatures available for dryer {Machine}", Basket.Machine);
                        GoToUnavailable();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Global error OnInitialized DryChooseTemperatureBase");
                    GoToUnavailable();
                }
            }
        }

        protected async Task ChooseDryTemperature(string temp) 
        {
            // This guards against repeated taps. IsLoading stays true after a valid choice, so
            // callers that choose for the user clear it first.
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;

                // Find ignores case, but temperatures.Contains does not, so temp must be given in
                // lower case to pass.
                var prg = Basket.Machine.Programs.Find(p => p.Temperature.Equals(temp, StringComparison.OrdinalIgnoreCase));

                if (!string.IsNullOrWhiteSpace(temp) && temperatures.Contains(temp) && prg != null)
                {
                    Context.CurrentTransaction.Temperature = temp;
                    Context.CurrentTransaction.ProgramId = prg.Id;

                    Basket.Program = prg;

                    Logger.LogInformation("User click on: dry " + temp);
                    // The price shown before a duration is picked is the program's cheapest
                    // add-on.
                    SavedPrice = Basket.Program.AddOns.Select(x => x.Price).Min();
                    await NavigateToNextStep("Next");
                }
                else
                {
                    Logger.LogError("Unable to retrieve program with temperature " + temp + " for dryer validation");
                    GoToUnavailable();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to choose dry temperature (" + temp + ")");
                GoToUnavailable();
            }
        }
        
        /// <summary>
        /// For the driver type checked here, a dryer already in a started cycle gets its running
        /// program selected without asking the user. Returns true when this page is being left.
        /// </summary>
        private async Task<bool> NextPageForElectroluxWhenCycleStatedAsync()
        {
            bool res = false;
            //if the dryer is in the state cycle started we go directly to the next page.
            if (Basket.Machine.Info.DriverType == DriverType.Electrolux)
            {
                var availableTime = await HardwareClient.GetDryerAvailableRemainingTime(Basket.Machine.Id);
                // Machine info is fetched only below this remaining time, so the extra hardware
                // call is skipped otherwise.
                if (availableTime < 80)
                {
                    HardwareInfo info = await HardwareClient.GetMachineInfos(Basket.Machine.Id);
                    // Missing info counts as no started cycle.
                    if (info?.Status == HardwareStatus.Busy)
                    {
                        res = true;
                        var lastUri = NavigationHelper.LastUri;
                        var uri = await NavigationHelper.GetNextStepUri("Next");
                        // Coming back from the next step goes back again instead of looping
                        // forward.
                        if (!lastUri.EndsWith(uri))
                        {
                            // The hardware program number is turned into text to match program
                            // Ids. The temperature is lowercased so it passes the list check in
                            // ChooseDryTemperature.
                            var selectedPrg = info.SelectedProgramNumber.ToString();
                            var temp = Basket.Machine.Programs.FirstOrDefault(p => p.Id == selectedPrg)?.Temperature
                                .ToLower();
                            if (temp == null)
                            {
                                // The exception is caught in OnAfterRenderAsync and leads to the
                                // unavailable page.
                                throw new Exception($"Unable to retrieve temperature from Program Id {selectedPrg}");
                            }

                            // Cleared so the IsLoading guard in ChooseDryTemperature does not drop
                            // this call.
                            IsLoading = false;
                            await ChooseDryTemperature(temp);
                        }
                        else
                        {
                            await Back(false);
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Returns true whenever there is exactly one temperature, whether the page moves forward
        /// or back.
        /// </summary>
        public async Task<bool> NavigateOnOneTemp()
        {
            var res = false;
            if (temperatures.Count == 1)
            {
                res = true;
                var lastUri = NavigationHelper.LastUri;
                var uri = await NavigationHelper.GetNextStepUri("Next");
                if (!lastUri.EndsWith(uri))
                {
                    string selectedTemp = temperatures.First();
                    IsLoading = false;
                    Logger.LogInformation("{Temp} is the only dryer temperature available", selectedTemp);
                    await ChooseDryTemperature(selectedTemp);
                }
                else
                {
                    Logger.LogDebug("Only one dryer temp and going from next page so skipping this page and going back");
                    // When going back, the transaction and basket are cleared so the previous page
                    // starts with no program and no price.
                    Context.CurrentTransaction.Temperature = "";
                    Context.CurrentTransaction.ProgramId = "";

                    Basket.Program = null;
                    SavedPrice = 0;
                    await BackPreviousPage(false);
                }
            }

            return res;
        }
    }
}
