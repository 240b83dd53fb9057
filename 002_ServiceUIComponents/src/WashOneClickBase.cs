using draveza.model;
using draveza.model.configuration.Machines;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using ServiceUI.Models.Configuration;
using ServiceUI.Models.Order;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// Screen for the one-click wash programs. Machines that have no one-click program still appear
    /// as keys with an empty program list. If no machine has one, the screen skips itself on first
    /// render.
    /// </summary>
    public class WashOneClickBase : ServiceUIComponentBase
    {
        [Inject]
        private ILogger<WashOneClickBase> Logger { get; set; }

        //Map Machine to Programs
        protected IDictionary<MachineUI, IEnumerable<ProgramUI>> OneClickPrograms => Context.Machines
            .Where(m => m.Type == MachineType.Washer)
            .OrderBy(m => m.Model)
            //We select the machines with their one click programs
            .Select(m => new Tuple<IEnumerable<ProgramUI>, MachineUI>(
                                m.Programs.Where(p => p.OneClick),
                                m))
            .ToDictionary(t => t.Item2, t => t.Item1); //Transform to dictionary

        /// <summary>
        /// This step id serves both the More options button and the automatic skip. The skip
        /// therefore lands on the same page as the button.
        /// </summary>
        private const string MoreOptionEventId = "Wash";

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender)
            {
                // This stays false when at least one one-click program exists, so the loading
                // state is cleared and the list is shown.
                bool navigated = false;

                //Reset all informations conserning already choosen machines.
                Basket.Machine = null;
                Basket.Temperature = null;
                // The list is cleared in place here, and SelectPrg later assigns a new list.
                Basket.Addons.Clear();
                Basket.Program = null;

                //If there's no one click program, we automatically navigate away on first render
                if (OneClickPrograms.Where(k => k.Value.Any()).Any() == false)
                {
                    var nextUri = await NavigationHelper.GetNextStepUri(MoreOptionEventId);
                    
                    //Go back to previous page if we come from that page.
                    bool backNeeded = NavigationHelper.LastUri.EndsWith(nextUri);

                    // Coming from the more-options page and being sent forward again would return
                    // the user to where they pressed back, so go back instead.
                    navigated = true;
                    if (backNeeded)
                    {
                        await Back(false);
                    }
                    else
                    {
                        await MoreOptions();
                    }
                }

                // Loading stays on while leaving the page, so the empty list never flashes.
                IsLoading = navigated;
                //Force to display no one click message
                await InvokeAsync(() => StateHasChanged());
            }
        }

        /// <summary>
        /// Call when one click a program. Set basket' data and validate the step.
        /// </summary>
        /// <param name="selectedPrg"></param>
        protected async Task SelectPrg(ProgramUI selectedPrg, MachineUI selectedMachine)
        {
            //Lock the program selection
            if (!IsProgramAvailable(selectedMachine, selectedPrg))
            {
                // A click on an unavailable machine or a disabled program does nothing: the basket
                // is untouched and no loading state is shown.
                return;
            }

            IsLoading = true;

            bool navigated = false;
            Logger.LogInformation("User validates one click program {Id} on machine {MachineId}", selectedPrg.Id, selectedMachine.Id);
            try
            {
                SavedPrice = selectedPrg.GetFullPrice(selectedMachine.Type);

                Basket.Machine = selectedMachine;
                // The saved price is the program price plus every add-on price, e.g. 4.00 with
                // add-ons 0.50 and 1.00 gives 5.50.
                SavedPrice = selectedPrg.Price + selectedPrg.AddOns.Sum(a => a.Price);
                Basket.Temperature = selectedPrg.Temperature;
                // A one-click program is a fixed bundle, so every add-on is marked as chosen.
                Basket.Addons = selectedPrg.AddOns.Select(a => new AddonChoice(a.Name, true, a.Price)).ToList();
                Basket.Program = selectedPrg;

                // The transaction mirrors the basket: same temperature, add-on names and prices.
                Context.CurrentTransaction.Temperature = selectedPrg.Temperature;
                Context.CurrentTransaction.Options = selectedPrg.AddOns.Select(a => new MachineOption
                {
                    OptionName = a.Name,
                    OptionPrice = a.Price
                }).ToList();
                Context.CurrentTransaction.ProgramId = selectedPrg.Id;
                Context.CurrentTransaction.Duration = selectedPrg.Duration.ToString();

                // "Next" is the one-click path, as opposed to MoreOptionEventId.
                navigated = await NavigateToNextStep("Next");
            }
            catch (Exception e)
            {
                // A failure can leave the basket partly filled. Since navigated stays false,
                // loading is cleared and the user can pick again.
                Logger.LogError(e, "Cannot select program {Id} with machine {MachineId} ", selectedPrg.Id, selectedMachine.Id);
            }

            IsLoading = navigated;
        }

        /// <summary>
        /// Also called from the first-render skip when no one-click program exists.
        /// </summary>
        protected async Task MoreOptions()
        {
            IsLoading = true;

            bool navigated = false;
            Logger.LogInformation("User selected more options");
            try
            {
                navigated = await NavigateToNextStep(MoreOptionEventId);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Cannot go to more options ");
            }
            IsLoading = navigated;
        }

        /// <summary>
        /// A program is clickable only when its machine is available and the program is not
        /// disabled.
        /// </summary>
        protected static bool IsProgramAvailable(MachineUI machine, ProgramUI oneClickPrg)
        {
            return machine.IsMachineAvailable() && oneClickPrg.Disabled == false;
        }
    }
}
