using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using draveza.model.configuration;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using ServiceUI.Models.Configuration;

namespace ServiceUI.Components
{
    public class DryChooseMachineBase : ServiceUIComponentBase, IDisposable
    {
        [Inject] protected ILogger<DryChooseDurationBase> Logger { get; set; }

        protected List<MachineUI> Machines { get; } = new List<MachineUI>();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            IsLoading = true;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                if (firstRender)
                {
                    Logger.LogInformation("Begin dry choose machine");

                    Machines.Clear();
                    // Dropping any earlier choice keeps a dryer picked on a previous visit from
                    // staying in the basket.
                    Basket.Machine = null;
                    foreach (var machine in Context.Machines)
                    {
                        Machines.Add(machine);
                        // Detaching first keeps a handler from being attached twice when the same
                        // machine objects are loaded again.
                        machine.PropertyChanged -= MachineOnPropertyChanged;
                        machine.PropertyChanged += MachineOnPropertyChanged;
                    }

                    // IsLoading stays true when a single dryer makes the page navigate away, so
                    // the list is never shown in that case.
                    IsLoading = await IsOnlyMachine();
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Global error in OnInitializedAsync WashChooseWeightBase");
                GoToUnavailable();
            }
        }
        public void Dispose()
        {
            // The machines belong to the shared context and outlive this component, so their
            // handlers must be removed here.
            foreach (var machine in Context.Machines)
            {
                machine.PropertyChanged -= MachineOnPropertyChanged;
            }

            Logger.LogInformation("End dry choose machine");
        }
        protected async Task ChooseMachine(string machineId)
        {
            try
            {
                IsLoading = true;
                var selectedMachine = Context.Machines.FirstOrDefault(m => m.Id.Equals(machineId));
                if (selectedMachine != null)
                {
                    Basket.Machine = selectedMachine;
                    Logger.LogInformation("User click on: choose dryer {MachineId}", machineId);
                    await NavigateToNextStep("Next");
                }
                else
                {
                    Logger.LogError("Unable to find machine with id {MachineId} from loaded machine", machineId);
                    GoToUnavailable();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to choose machine with id {MachineId}", machineId);
                // Only the loading state is reset, so the user can tap again.
                IsLoading = false;
            }
        }

        /// <summary>
        /// With exactly one dryer the page is skipped. If the last URI ends with the next step's
        /// URI, the user came back from that step. Going forward again would loop, so the page goes
        /// back instead. Returns true whenever the page is being left.
        /// </summary>
        public async Task<bool> IsOnlyMachine()
        {
            var res = false;
            if (Machines.Count == 1)
            {
                res = true;
                var lastUri = NavigationHelper.LastUri;
                var uri = await NavigationHelper.GetNextStepUri("Next");
                if (!lastUri.EndsWith(uri))
                {
                    Basket.Machine = Machines[0];
                    Logger.LogInformation("Dryer {Id} is the only dryer available", Basket.Machine.Id);
                    res = await NavigateToNextStep("Next");
                }
                else
                {
                    Logger.LogDebug("Only one dryer and going from next page so skipping this page and going back");
                    await Back(false);
                }
            }

            return res;
        }

        private async void MachineOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only machine changes trigger a refresh.
            if (!(sender is MachineUI))
            {
                return;
            }

            if (e.PropertyName != null)
            {
                await InvokeAsync(StateHasChanged);
            }
        }
    }
}
