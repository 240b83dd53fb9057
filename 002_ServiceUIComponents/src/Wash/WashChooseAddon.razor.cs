using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BlazorAnimate; // NuGet blazor.animate
using draveza.model;
using draveza.model.configuration.Machines;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Models.Configuration;
using ServiceUI.Models.Order;
using ServiceUI.Services;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Configuration.UiConfiguration;

namespace ServiceUI.Components.Wash
{
    /// <summary>
    /// Offers the add-ons available at the temperature already chosen, keeps the basket price in
    /// step, and turns the final selection into a machine program.
    /// </summary>
    public class WashChooseAddonBase : ServiceUIComponentBase, IDisposable
    {
        private bool disposedValue;

        [Inject] private ILogger<WashChooseAddonBase> Logger { get; set; }
        [Inject] private IOptions<UiConfiguration> UiConfigurationOptions { get; set; }

        protected List<ProgramUI> programs;

        private bool DisplayMarketingPage;

        /// <summary>
        /// Loading runs only on the first render. The back button stays hidden until it finishes,
        /// and any failure sends the customer to the unavailable page.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            try
            {
                if (firstRender)
                {
                    IsLoading = true;
                    ScopedGUIService.HideBackButton = true;
                    await InvokeAsync(StateHasChanged);
                    Logger.LogInformation("Begin WashChooseTemperature");
                    DisplayMarketingPage = UiConfiguration.Value.DisplayMarketingPage;
                    // The handler is cleared in Dispose so navigation never calls back into a
                    // disposed page.
                    NavigationHelper.OnBack = new Func<Task<bool>>(GoBack);
                    LoadProgramsFromTemperature(Context.CurrentTransaction.Temperature);
                    IsLoading = false;
                    ScopedGUIService.HideBackButton = false;
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Global exception in OnInitialzed WashChooseTemperatureBase");
                GoToUnavailable();
            }
        }

        protected async Task<bool> GoBack()
        {
            IsLoading = true;
            await InvokeAsync(this.StateHasChanged);
            return true;
        }

        /// <summary>
        /// Toggles one add-on and adjusts SavedPrice by the same amount. Only one non-Prewash
        /// add-on is kept at a time: with A at 1.00 in the basket, picking B at 1.50 removes A, for
        /// a net change of +0.50. Prewash items sit alongside it.
        /// </summary>
        protected async void OnOptionClicked(AddonChoice addOn)
        {
            if (Basket.Addons.Contains(addOn))
            {
                Basket.Addons.Remove(addOn);
                SavedPrice = SavedPrice - addOn.Price;
            }
            else
            {
                if (DoesBasketContainSoftner() && !addOn.Name.Contains("Prewash"))
                {
                    //remove softners 
                    var otherOption = Basket.Addons.Find(x => !x.Name.Contains("Prewash"));
                    Basket.Addons.Remove(otherOption);
                    SavedPrice = SavedPrice - otherOption.Price;
                }

                Basket.Addons.Add(addOn); 
                SavedPrice = SavedPrice + addOn.Price;
            }

            await InvokeAsync(StateHasChanged);
        }
        protected string GetAddonPrice(AddonChoice addOn)
        {
            return GUIService.GetFormattedAmount(addOn.Price);
        }

        /// <summary>
        /// A program matches when its add-on count equals the basket's and every basket name
        /// appears among its add-ons. An empty basket matches a program with no add-ons. If nothing
        /// matches, the page stays where it is.
        /// </summary>
        protected async void ValidateAddons()
        {
            var programFromSelectedAddons = programs.FirstOrDefault(x => !x.Disabled && x.AddOns.Count() == Basket.Addons.Count()
                             && Basket.Addons.All(y => x.AddOns.Any(z => z.Name == y.Name)));
            if (programFromSelectedAddons != null)
            {
                Basket.Program = programFromSelectedAddons;
                SaveProgramInfoInTransaction(programFromSelectedAddons);
                await NavigateToNextPage();
            }
        }

        private bool DoesBasketContainSoftner()
        {
            return Basket.Addons.Any(x => !x.Name.Contains("Prewash"));
        }

        /// <summary>
        /// If Multiple notif SMS option is true -> go to SMS page
        /// Else -> Go to marketing if display marketing option is true and file exist
        /// Else -> Go to Payment page
        /// </summary>
        /// <returns></returns>
        private Task NavigateToNextPage()
        {
            var path = GetMarketingPath();

            // The SMS step takes precedence. The marketing page additionally needs the option
            // enabled and its file present on disk.
            if (UiConfigurationOptions.Value.DisplaySmsNotif)
            {
                return NavigateToNextStep("NextSms");
            }
            else
            {
                if (DisplayMarketingPage && !String.IsNullOrEmpty(path) && File.Exists(path))
                {
                    return NavigateToNextStep("NextMarketingPage");
                }
                else
                {
                    return NavigateToNextStep("Next");
                }
            }
        }

        private void SaveProgramInfoInTransaction(ProgramUI program)
        {
            // Options are copied from the matched program, not the basket, so the stored prices
            // are the program's own.
            Context.CurrentTransaction.Options = program.AddOns.Select(a => new MachineOption() { OptionName = a.Name, OptionPrice = a.Price }).ToList();
            Context.CurrentTransaction.ProgramId = program.Id;
            Context.CurrentTransaction.Duration = program.Duration.ToString();
        }

        private void LoadProgramsFromTemperature(string temperature)
        {
            // Disabled programs stay in the list, but contribute no add-ons to the choices and are
            // skipped when matching.
            programs = Basket.Machine.Programs.Where(p => p.Temperature == temperature).ToList();
            var addons = programs.Where(p => !p.Disabled).SelectMany(p => p.AddOns).Distinct().OrderBy(a => a.Order) ;
            // This runs only on the first render, so the choices list is filled once per page
            // instance.
            foreach (var addon in addons.ToList())
            {
                addonChoice.Add(new AddonChoice(addon.Name,true,addon.Price));
            }
        }       

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    NavigationHelper.OnBack = null;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected List<AddonChoice> addonChoice = new List<AddonChoice>();
    }
}
