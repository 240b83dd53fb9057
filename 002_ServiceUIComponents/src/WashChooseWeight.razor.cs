using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using draveza.model;
using draveza.model.configuration.Machines;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Services;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Configuration.UiConfiguration;

namespace ServiceUI.Components
{
    /// <summary>
    /// Code-behind for the washer weight screen. Washers are grouped by the value GetWeight returns
    /// (the machine Model), and a weight is available while any washer in its group is available.
    /// </summary>
    public class WashChooseWeightBase : ServiceUIComponentBase, IDisposable
    {
        protected List<MachineData> Machines { get; } = new List<MachineData>();
        protected List<WeightData> WeightList { get; } = new List<WeightData>();
        protected WeightData SelectedWeight { get; set; } = new WeightData("");

        protected bool IsTechnicianCycleSelected { get; set; }

        protected bool IsCleanCycleSelected { get; set; }

        protected bool IsConfirmCleanCycleSelected { get; set; }

        // tell if technician cycle is enabled for the proper machines
        public bool UiCOnfigurationCleaningCycle { get; set; }

        [Inject] protected IOptions<UiConfiguration> UiCOnfiguration { get; set; }
        [Inject] protected IOptions<draveza.model.configuration.@global.LocalizationModel> LocalizationInformation { get; set; }
        [Inject] protected TechCleaningCycleParser TechCleaningCycleParser { get; set; }
        [Inject] protected TechCleaningCycleDetailParser TechCleaningCycleDetailParser { get; set; }
        [Inject] protected CurrentTechCleaningCycleParser CurrentTechCleaningCycleParser { get; set; }
        [Inject] protected HardwareCheckerIntervalController HardwareCheckerIntervalController { get; set; }
        [Inject] protected HardwareOperationManager HardwareOperationManager { get; set; }
        [Inject] private IHardwareChecker HardwareChecker { get; set; }
        [Inject] private ILogger<WashChooseWeightBase> Logger { get; set; }

        protected WeightData CleanWeightDataSelected { get; set; }

        protected MachineUI CleanMachineSelected { get; set; }

        protected bool IsShowCreaseRemovalMessage { get; private set; }

        public void Dispose()
        {
            UnsubscribeFromMachineEvents();
        }

        /// <summary>
        /// Runs from back navigation, from ChooseWeight and from Dispose, so it can run more than
        /// once; removing a handler that is not attached does nothing.
        /// </summary>
        private void UnsubscribeFromMachineEvents()
        {
            HardwareChecker.OnMachineHardwareChecked -= HardwareCheckerOnMachineHardwareChecked;
            foreach (var machine in Machines)
            {
                machine.Machine.PropertyChanged -= MachineOnPropertyChanged;
            }
            NavigationHelper.OnBack = null;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            try
            {
                // All setup is done once per component instance, after the first render, so the
                // loading state can be shown before the slow work.
                if (firstRender)
                {
                    IsLoading = true;
                    await InvokeAsync(StateHasChanged);
                    Logger.LogInformation("Begin WashChooseWeight");

                    
                    foreach (var machine in Context.Machines)
                    {
                        if (machine.Type == MachineType.Washer)
                        {
                            // Machines gets one entry per washer in Context; SetWeight adds the
                            // washer to its weight group, and never adds the same Id twice.
                            Machines.Add(new MachineData(machine, GetWeight(machine)));
                            SetWeight(machine);

                            // we need deregister/register because this same method could occurs more than 1 time
                            machine.PropertyChanged -= MachineOnPropertyChanged;
                            machine.PropertyChanged += MachineOnPropertyChanged;
                        }
                    }
                    
                    NavigationHelper.OnBack = OnBackEventHandler;

                    // Removing before adding leaves this handler attached exactly once, whatever
                    // state the checker was in.
                    HardwareChecker.OnMachineHardwareChecked -= HardwareCheckerOnMachineHardwareChecked;
                    HardwareChecker.OnMachineHardwareChecked += HardwareCheckerOnMachineHardwareChecked;

                    var washerIds = Context.Machines.Where(m => m.Type == MachineType.Washer).Select(m => m.Id).ToList();

                    HardwareChecker.CheckHardwareAsync(washerIds, true);
                    // Picks the polling interval from the machines running right now.
                    await SwitchIntervalCheckingRunningMachinesOnly();

                    SelectedWeight = null;
                    
                    // A washer still in the basket is grouped like the others, then the basket is
                    // cleared so this screen starts with no machine chosen.
                    if (Basket.Machine != null)
                    {
                        SetWeight(Basket.Machine);
                        SelectedWeight = WeightList.First();
                    }
                    Basket.Machine = null;
                    
                    // Sort uses WeightData's own ordering; List.Sort throws if the items cannot be
                    // compared, and that lands in the catch below.
                    WeightList.Sort();
                    SelectedWeight = null;

                    // The screen is skipped only when there is exactly one weight and exactly one
                    // washer behind it.
                    if (WeightList.Count == 1)
                    {
                        if (WeightList.All(x => x.Machines.Count == 1))
                        {
                            // Only one washer
                            var lastUri = NavigationHelper.LastUri;
                            var nextUriWithStep = await NavigationHelper.GetNextStepUri("Next");
                            // If the previous page was the next step, the user pressed back from
                            // there. Moving forward again would trap them, so this page is skipped
                            // backwards instead.
                            if (lastUri.EndsWith(nextUriWithStep))
                            {
                                // From next page so we go back to main
                                Logger.LogDebug("Only one washer and going from next page so skipping this page and going back");
                                await Back(false);
                            }
                            else
                            {
                                // A null machine makes ChooseWeight pick the washer itself.
                                await ChooseWeight(WeightList.First(), null);
                            }
                        }
                        else
                        {
                            IsLoading = false;
                            await InvokeAsync(StateHasChanged);
                        }
                    }
                    else
                    {
                        IsLoading = false;
                        await InvokeAsync(StateHasChanged);
                    }

                    // The config flag can be switched off here when every washer on this screen is
                    // inside a clean cycle. A cycle started at 10:00 still counts while 10:00 plus
                    // CleanCycleDuration minutes is later than now. SetEquals ignores duplicates.
                    // A restricted washer that is not on this screen makes the sets differ, so the
                    // flag stays on.
                    UiCOnfigurationCleaningCycle = UiCOnfiguration.Value.CleaningCycle;
                    if (CurrentTechCleaningCycleParser.Data != null)
                    {
                        HashSet<string> restrictedMachineIds = new HashSet<string>(CurrentTechCleaningCycleParser.Data.CurrentTechCleaningCycles.Where(x => (x.Type == TechCleaningCycleEnum.CleanCycle && x.Time.AddMinutes(Consts.CleanCycleDuration) > DateTime.Now)).Select(x => x.MachineId).ToList());
                        var machineIds = WeightList.SelectMany(x => x.Machines).Select(x => x.Id).ToList();
                        if (restrictedMachineIds.SetEquals(machineIds))
                        {
                            UiCOnfigurationCleaningCycle = false;
                        }
                    }
                    await InvokeAsync(StateHasChanged);
                }

            }
            catch (Exception ex)
            {
                // Any failure during setup sends the user to the unavailable page.
                Logger.LogError(ex, "Global error in OnInitializedAsync WashChooseWeightBase");
                GoToUnavailable();
            }
        }

        /// <summary>
        /// No running machine means an interval of 0 and no tracking of idle machines. At least one
        /// running machine means an interval of 5000 (5 * 1000) and tracking of all machines.
        /// </summary>
        private async Task SwitchIntervalCheckingRunningMachinesOnly()
        {
            var runningMachines = await HardwareCheckerIntervalController.GetRunningMachines();
            if (runningMachines.Count == 0)
            {
                HardwareChecker.CheckInterval = 0;
                await HardwareCheckerIntervalController.NotTrackingForAllIdleMachines();
            }
            else
            {
                HardwareChecker.CheckInterval = 5 * 1000;
                await HardwareCheckerIntervalController.AllowTrackingAllMachines();
            }
        }

        /// <summary>
        /// Clears itself first, then stops polling and detaches handlers so nothing from this
        /// screen reacts after leaving.
        /// </summary>
        private Task<bool> OnBackEventHandler()
        {
            NavigationHelper.OnBack = null;
            ResetHardwareCheckerInterval();
            UnsubscribeFromMachineEvents();
            return Task.FromResult(true);
        }

        private void ResetHardwareCheckerInterval()
        {
            HardwareChecker.CheckInterval = 0;
        }
        
        /// <summary>
        /// A hardware check may show a machine started or stopped, so the interval is chosen again
        /// and the screen re-rendered.
        /// </summary>
        private async void HardwareCheckerOnMachineHardwareChecked(object sender, MachineUI machine, HardwareInfo hardwareInfo)
        {
            try
            {
                await SwitchIntervalCheckingRunningMachinesOnly();
                await InvokeAsync(StateHasChanged);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error in HardwareCheckerOnMachineHardwareChecked ");
            }
        }

        /// <summary>
        /// A null machine means the first available washer of the weight. For an unavailable
        /// weight, SelectedWeight keeps its earlier value. First throws when the weight is flagged
        /// available but no washer is, and that ends on the unavailable page. The finally block
        /// resets polling on every path, including after navigation.
        /// </summary>
        protected async Task ChooseWeight(WeightData weight, MachineUI machine)
        {
            try
            {
                IsLoading = true;
                await InvokeAsync(StateHasChanged);
                if (weight.IsAvailable)
                {
                    Logger.LogInformation( "User select wash weight {WashWeight}", weight.Weight);
                    SelectedWeight = weight;
                    Basket.Machine = machine ?? weight.Machines.First(m => m.IsMachineAvailable());
                }
                // if only one machine no need to display options
                if (SelectedWeight?.Machines.Count >= 1)
                {
                    // Without a given machine, the group's first available washer is used here,
                    // else its first washer. ChooseMachine checks it again and replaces Basket.Machine.
                    machine ??= SelectedWeight.Machines.FirstOrDefault(m => m.IsMachineAvailable()) ?? SelectedWeight.Machines.FirstOrDefault();
                    if (machine != null)
                    {
                        // Detached before navigating so later availability changes no longer
                        // re-render this screen.
                        UnsubscribeFromMachineEvents();
                        // We save minimum price in case of washer to display it in "from xx"
                        SavedPrice = machine.Programs.Min(x => x.Price);
                        Logger.LogInformation("User validates wash weight {WashWeight}", SelectedWeight.Weight);
                        await ChooseMachine(machine.Id);
                    }
                }
                else
                {
                    IsLoading = false;
                    await InvokeAsync(StateHasChanged);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Global exception in ChooseWeight with weight {Weight}", weight.Weight);
                GoToUnavailable();

            }
            finally
            {
                ResetHardwareCheckerInterval();
            }
        }

        protected async Task ChooseMachine(string machineId)
        {
            try
            {
                var machine = Machines.Find(m => m.Machine.Id == machineId);
                if (machine == null)
                {
                    Logger.LogError("Cannot find machine {Id}",machineId);
                    IsLoading = false;
                    return;
                }
                
                // Availability is checked again because it can change after the weight was picked.
                // An unavailable washer keeps the user on this screen.
                if (machine.Machine.IsMachineAvailable())
                {
                    // The basket gets the instance held in Context, looked up by Id.
                    Basket.Machine = Context.Machines.FirstOrDefault(m => m.Id == machineId);
                    if (Basket.Machine != null)
                    {
                        await HardwareCheckerIntervalController.ResetTrackingOnlyRunningMachines();
                        Logger.LogInformation("User click on: {Type} {Model}", Basket.Machine.Type, Basket.Machine.Model);
                        Logger.LogTrace("End WashChooseWeight");
                        await NavigateToNextStep();
                    }
                    else
                    {
                        Logger.LogError("Trying to take machine of id {Id} but it's not found", machineId);
                        GoToUnavailable();
                    }
                }
                else
                {
                    IsLoading = false;
                    await InvokeAsync(StateHasChanged);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Global exception in ChooseMachine with machine id {MachineId}", machineId);
                GoToUnavailable();
            }
        }

        
        // currently it's model but soon it might change, in this case just do a get property
        private static string GetWeight(MachineUI machine)
        {
            return machine.Model;
        }

        /// <summary>
        /// Every way forward clears the back handler and stops polling before leaving.
        /// </summary>
        protected override Task<bool> NavigateToNextStep(string stepCode = "Next")
        {
            NavigationHelper.OnBack = null;
            ResetHardwareCheckerInterval();
            return base.NavigateToNextStep(stepCode);
        }

        /// <summary>
        /// Same cleanup as forward navigation, then the base error page.
        /// </summary>
        protected override void GoToUnavailable([CallerMemberName] string caller = "", [CallerLineNumber] int sourceLineNumber = 0, [CallerFilePath] string file = "")
        {
            NavigationHelper.OnBack = null;
            ResetHardwareCheckerInterval();
            base.GoToUnavailable(caller, sourceLineNumber, file);
        }

        // When machine is selected or not (available or not)
        private async void MachineOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is MachineUI))
            {
                return;
            }
            
            if (e.PropertyName != null)
            {
                var machine = (MachineUI) sender;
                SetWeight(machine);
                await InvokeAsync(StateHasChanged);
            }
        }
        
        /// <summary>
        /// Example: washers A and B both have model "8". While A is busy and B is free, "8" is
        /// available. When B becomes busy as well, "8" turns unavailable.
        /// </summary>
        private void SetWeight(MachineUI machine)
        {
            var machineWeight = GetWeight(machine);
            var weight = WeightList.FirstOrDefault(w => w.Weight == machineWeight);
            if (weight == null)
            {
                weight = new WeightData(machineWeight)
                {
                    IsAvailable = machine.IsMachineAvailable()
                };
                Logger.LogInformation($"Add weight: {weight.Weight} available={weight.IsAvailable}");
                WeightList.Add(weight);
            }

            if (weight.Machines.FirstOrDefault(m => m.Id.Equals(machine.Id)) == null)
            {
                weight.Machines.Add(machine);
            }
            
            // Normally no need to check if update but for fake programs we don't know in advance the fake machines
            var isAvailable = weight.Machines.Any(m => m.IsMachineAvailable());
            if (weight.IsAvailable != isAvailable)
            {
                weight.IsAvailable = isAvailable;
                Logger.LogInformation($"Weight: {weight.Weight} availability changed to {weight.IsAvailable}");
            }
        }
        
        protected void TechnicianCycleClick()
        {
            IsTechnicianCycleSelected = true;
        }

        protected void CleanCycleClick()
        {
            IsCleanCycleSelected = true;
        }

        /// <summary>
        /// Resets all three dialog flags and empties the basket. SelectedWeight becomes an empty
        /// WeightData, not null.
        /// </summary>
        protected void TechnicianCleanCycleCancel()
        {
            IsTechnicianCycleSelected = false;
            IsCleanCycleSelected = false;
            IsConfirmCleanCycleSelected = false;

            SelectedWeight = new WeightData("");
            Basket.Reset();
        }

        /// <summary>
        /// Cancelling first empties the basket before the candidate for confirmation is stored.
        /// </summary>
        protected void ConfirmCleanCycleClick(WeightData weight, MachineUI machine)
        {
            TechnicianCleanCycleCancel();
            IsConfirmCleanCycleSelected = true;
            CleanWeightDataSelected = weight;
            CleanMachineSelected = machine;
        }

        /// <summary>
        /// If the machine has no clean-cycle program, the whole flow is cancelled and nothing is
        /// counted.
        /// </summary>
        protected async Task ConfirmYesCleanCycleClickAsync(WeightData weight, MachineUI machine)
        {
            CleanWeightDataSelected = weight;
            CleanMachineSelected = machine;
            SelectedWeight = CleanWeightDataSelected;
            Basket.Machine = CleanMachineSelected;

            var program = CleanMachineSelected.Programs.FirstOrDefault(m => m.Id == Consts.CleanCycleProgramId);
            if (program == null)
            {
                 TechnicianCleanCycleCancel();
                 return;
            }

            program.Duration = Consts.CleanCycleDuration;
            Basket.Program = program;

            // Counting errors are only logged inside, so navigation to the end page happens even
            // when saving fails.
            SaveCleanCycleCounter(CleanMachineSelected);
            Navigation.NavigateTo($"end/?{Consts.IsCleanCycleParam}=true", false);
            await InvokeAsync(StateHasChanged);
        }
        
        /// <summary>
        /// Same flow as the clean cycle, using the technician program id and duration.
        /// </summary>
        protected async Task TechnicianCycleSelectMachineAsync(WeightData weight, MachineUI machine)
        {
            SelectedWeight = weight;
            Basket.Machine = machine;

            var program = machine.Programs.FirstOrDefault(m => m.Id == Consts.TechnicianCycleProgramId);
            if (program == null)
            {
                TechnicianCleanCycleCancel();
                return;
            }

            program.Duration = Consts.TechnicianCycleDuration;
            Basket.Program = program;

            SaveTechnicianCycleCounter(machine);
            Navigation.NavigateTo($"end/?{Consts.IsTechnicianCycleParam}=true", false);
            await InvokeAsync(StateHasChanged);
        }
        
        /// <summary>
        /// One counter entry per day, keyed by today's date formatted with Consts.DateFormat. The
        /// first clean cycle of a day creates the entry with 1. The two files are saved one after
        /// the other, so a failure on the detail save leaves the counter already saved. Errors are
        /// logged, never rethrown.
        /// </summary>
        private void SaveCleanCycleCounter(MachineUI machine)
        {
            try
            {
                var data = TechCleaningCycleParser.Data;
                data.TechCleaningCycles ??= new List<TechCleaningCycleModel>();
                var techCleaningCyclesCounterModel = data.TechCleaningCycles.FirstOrDefault(m => m.Date == DateTime.Now.Date.ToString(Consts.DateFormat));
                if (techCleaningCyclesCounterModel == null)
                {
                    techCleaningCyclesCounterModel = new TechCleaningCycleModel
                    {
                        Date = DateTime.Now.Date.ToString(Consts.DateFormat),
                        CleanCycleCounter = 1
                    };
                    data.TechCleaningCycles.Add(techCleaningCyclesCounterModel);
                }
                else
                {
                    techCleaningCyclesCounterModel.CleanCycleCounter += 1;
                }
                TechCleaningCycleParser.Save();
                var techCleaningCycleDetailData = TechCleaningCycleDetailParser.Data;
                techCleaningCycleDetailData.TechCleaningCycleDetails ??= new List<TechCleaningCycleDetail>();
                var cycles = techCleaningCycleDetailData.TechCleaningCycleDetails;
                cycles.Add(new TechCleaningCycleDetail()
                {
                    Time = DateTime.Now.ToString(Consts.DateTimeFormat),
                    Type = TechCleaningCycleEnum.CleanCycle,
                    MachineId = machine.Id,
                    MachineType = machine.Type.ToString(),
                    MachineModel = machine.Model
                });
                TechCleaningCycleDetailParser.Save();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "SaveCleanCycleCounter Error:");
            }
        }

        /// <summary>
        /// Same as SaveCleanCycleCounter, but for the technician counter and detail type.
        /// </summary>
        private void SaveTechnicianCycleCounter(MachineUI machine)
        {
            try
            {
                var data = TechCleaningCycleParser.Data;
                data.TechCleaningCycles ??= new List<TechCleaningCycleModel>();
                var techCleaningCyclesCounterModel = data.TechCleaningCycles.FirstOrDefault(m => m.Date == DateTime.Now.Date.ToString(Consts.DateFormat));
                if (techCleaningCyclesCounterModel == null)
                {
                    techCleaningCyclesCounterModel = new TechCleaningCycleModel
                    {
                        Date = DateTime.Now.Date.ToString(Consts.DateFormat),
                        TechnicianCycleCounter = 1
                    };
                    data.TechCleaningCycles.Add(techCleaningCyclesCounterModel);
                }
                else
                {
                    techCleaningCyclesCounterModel.TechnicianCycleCounter += 1;
                }
                TechCleaningCycleParser.Save();
                
                var techCleaningCycleDetailData = TechCleaningCycleDetailParser.Data;
                techCleaningCycleDetailData.TechCleaningCycleDetails ??= new List<TechCleaningCycleDetail>();
                var cycles = techCleaningCycleDetailData.TechCleaningCycleDetails;
                cycles.Add(new TechCleaningCycleDetail()
                {
                    Time = DateTime.Now.ToString(Consts.DateTimeFormat),
                    Type = TechCleaningCycleEnum.TechnicianCycle,
                    MachineId = machine.Id,
                    MachineType = machine.Type.ToString(),
                    MachineModel = machine.Model
                });
                TechCleaningCycleDetailParser.Save();
            }
            catch (Exception e)
            {
                Logger.LogError(e, "SaveTechnicianCycleCounter Error:");
            }
        }

        protected async Task ShowCreaseRemovalMessage()
        {
            Logger.LogInformation("Show Crease Removal Message");
            IsShowCreaseRemovalMessage = true;
            await InvokeAsync(StateHasChanged);
        }

        protected async Task HideCreaseRemovalMessage()
        {
            Logger.LogInformation("Hide Crease Removal Message");
            IsShowCreaseRemovalMessage = false;
            await InvokeAsync(StateHasChanged);
        }
    }
}
