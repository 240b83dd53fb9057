using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using draveza.model;
using draveza.model.configuration.@global;
using draveza.model.configuration.Machines;
using draveza.model.Payment;
using draveza.service.client;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Newtonsoft.Json;

using ServiceUI.Components.Shared;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Services;
using ServiceUI.Services.Clients;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.Tools;

namespace ServiceUI.Components
{
	public class ChooseMainServiceBase : ServiceUIComponentBase, IDisposable
	{
		/// <summary>
		/// Shared by every instance of this screen, so dryer status queries from all pages are
		/// serialized. It is not a hard limit: see GetDryerStatusAsync.
		/// </summary>
		private static readonly SemaphoreSlim semaphoreSlim = new(1, 1);

		private bool _isFocusing;
		private bool _disposed;
		private CancellationTokenSource _cts;

		[Inject]
		ILogger<ChooseMainServiceBase> Logger { get; set; }

		[Inject]
		IHardwareChecker HardwareChecker { get; set; }

		[Inject]
		protected IOptions<LocalizationModel> LocalizationInformation { get; set; }

		[Inject]
		protected FidelityService FidelityService { get; set; }

		[Inject]
		IHardwareClient HardwareClient { get; set; }

		[Inject]
		public IOptions<UiConfiguration> UiCOnfiguration { get; set; }

		[Inject]
		protected CurrentTechCleaningCycleParser CurrentTechCleaningCycleParser { get; set; }

		[Inject]
		protected HardwareCheckerIntervalController HardwareCheckerIntervalController { get; set; }

		[Inject]
		protected HardwareOperationManager HardwareOperationManager { get; set; }

		protected bool DisplayLanguages { get; set; }

		protected bool IsAnyWasherAvailable { get; private set; }
		
		protected bool IsAnyWasherBlubAvailable { get; private set; }

		protected bool IsAnyDryerAvailable { get; private set; }

		protected bool IsAllDryerInCreaseRemoval { get; private set; }

		protected bool IsShowCreaseRemovalMessage { get; private set; }

		protected ElementReference MainPage { get; set; }


		protected bool IsShowCreaseRemovalWasherMessage { get; private set; }

		protected override void OnInitialized()
		{
			_cts = new CancellationTokenSource();
			base.OnInitialized();
		}

		/// <summary>
		/// Safe to call more than once. Restores the shared GUI flags that first render changed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					if (Context.Machines != null)
					{
						foreach (var machine in Context.Machines)
						{
							machine.PropertyChanged -= MachineOnPropertyChanged;
						}
					}

					ScopedGUIService.PropertyChanged -= OnScopedGuiPropertyChanged;
					HardwareChecker.OnMachineHardwareChecked -= HardwareCheckerOnMachineHardwareChecked;
					ScopedGUIService.DisplayLanguesBtn = false;
					ScopedGUIService.HideBackButton = false;
				}
				_disposed = true;
			}
		}

		public void Dispose()
		{
			// Cancelled before detaching, so updates still in flight stop rendering.
			_cts?.Cancel();
			_cts?.Dispose();
			_cts = null;

			Dispose(true);
			// To skip calling the Finalizer
			GC.SuppressFinalize(this);
		}

		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			await base.OnAfterRenderAsync(firstRender);

			if (firstRender)
			{
				try
				{

					IsLoading = true;

					ScopedGUIService.ShowLogoWashMe = false;
					ScopedGUIService.HideBackButton = true;
					await InvokeAsync(StateHasChanged);

					Logger.LogInformation("Begin ChooseMainService");

					NavigationHelper.OnBack = OnBackEventHandler;

					Context.Machines = (await HardwareChecker.GetMachinesAsync()).ToList();
					Logger.LogInformation("Retrieved machines = {Machines}", string.Join(", ", Context.Machines.Select(m => $"{m.Type} {m.Model}")));

					var machineIds = new List<string>();

					foreach (var machine in Context.Machines)
					{
						// Detach before attach, so a machine never ends up with the handler twice.
						machine.PropertyChanged -= MachineOnPropertyChanged;
						machine.PropertyChanged += MachineOnPropertyChanged;
						machineIds.Add(machine.Id);
					}

					ScopedGUIService.PropertyChanged -= OnScopedGuiPropertyChanged;
					ScopedGUIService.PropertyChanged += OnScopedGuiPropertyChanged;

					HardwareChecker.OnMachineHardwareChecked -= HardwareCheckerOnMachineHardwareChecked;
					HardwareChecker.OnMachineHardwareChecked += HardwareCheckerOnMachineHardwareChecked;
					// Not awaited. Results arrive later through OnMachineHardwareChecked.
					_ = HardwareChecker.CheckHardwareAsync(machineIds, true);

					await SwitchIntervalCheckingRunningMachinesOnly();

					await UpdateMachinesStatusAsync();

					// The language button appears once the loyalty step is done, or when the app
					// prompt is disabled.
					ScopedGUIService.DisplayLanguesBtn = FidelityService.UserFidelityLoaded || !UiCOnfiguration.Value.DisplayMyRevApp;
				}
				catch (Exception e)
				{
					// On failure the machine list is left empty, so ChooseService finds no machine
					// of either type.
					Context.Machines = new List<MachineUI>();
					Logger.LogError(e, "ChooseMainService Error: ");
				}
				finally
				{
					IsLoading = false;
					await InvokeAsync(StateHasChanged);
				}
			}

			if (!IsLoading)
			{
				// Guards against overlapping FocusAsync calls from successive renders while one is
				// still pending.
				if (MainPage.Context != null && !_isFocusing)
				{
					_isFocusing = true;
					try
					{
						await MainPage.FocusAsync();
					}
					catch (Exception e)
					{
						Logger.LogDebug(e, "Error on Focus on MainPage ");
					}
					_isFocusing = false;
				}
			}
		}

		/// <summary>
		/// async void is required by the event signature. Exceptions from the switch are caught
		/// and logged here.
		/// </summary>
		private async void HardwareCheckerOnMachineHardwareChecked(object sender, MachineUI machine, HardwareInfo hardwareInfo)
		{
			try
			{
				await SwitchIntervalCheckingRunningMachinesOnly();
			}
			catch (Exception e)
			{
				Logger.LogError(e, "Error in HardwareCheckerOnMachineHardwareChecked ");
			}
		}

		/// <summary>
		/// Interval 0 stops periodic checks while nothing runs. 5000 ms polls every five seconds
		/// once a machine is running.
		/// </summary>
		private async Task SwitchIntervalCheckingRunningMachinesOnly()
		{
			//No machines are running, disable periodic check and do it in once
			if ((await HardwareCheckerIntervalController.GetRunningMachines()).Count == 0) {
				HardwareChecker.CheckInterval = 0;
				await HardwareCheckerIntervalController.NotTrackingForAllIdleMachines();
			} else {
				HardwareChecker.CheckInterval = 5000;
				await HardwareCheckerIntervalController.AllowTrackingAllMachines();
			}
		}
		
		protected Task KeyDown(KeyboardEventArgs e)
		{
			if (e.Key.Equals("Control"))
			{
				var pay = EPaymentType.CreditCard;

				Logger.LogInformation("{Key} key pressed : payment by {Type}", e.Key, pay);

				// Repeated Control presses add Card only once.
				if (!Basket.PaymentTypes.Contains(pay))
				{
					Basket.PaymentTypes.Add(pay);
				}
			}
			else
			{
				Logger.LogDebug("Key down : {Key}", e.Key);
			}

			return Task.CompletedTask;
		}

		protected async Task ChooseService(ServiceType type)
		{
			// Ignores taps while a load or a previous choice is in progress.
			if (IsLoading)
			{
				return;
			}

			try
			{
				IsLoading = true;
				await InvokeAsync(StateHasChanged);

				// && binds tighter than ||, so each service type is checked against its own
				// availability flag.
				if (type is ServiceType.Dry && IsAnyDryerAvailable || type is ServiceType.Wash && IsAnyWasherAvailable)
				{
					var machineType= type == ServiceType.Dry ? MachineType.Dryer : MachineType.Washer;
					if (Context.Machines == null)
					{
						Context.Machines = new List<MachineUI>();
					}

					foreach (var other in Context.Machines.Where(m => m.Type != machineType))
					{
						other.PropertyChanged -= MachineOnPropertyChanged;
					}

					// Replaces the shared list, so later steps see only machines of the chosen
					// type.
					Context.Machines = Context.Machines.Where(m => m.Type == machineType).ToList();
					Context.CurrentTransaction.Type = machineType;
					// A washer with SMS notification takes 6 steps. Every other case takes 5.
					ScopedGUIService.WorkflowTotalStepsNb = GetTotalStepNb(machineType);
					Logger.LogInformation("User click on: {Type}", type);

					if (type is ServiceType.Wash) {
						await HardwareCheckerIntervalController.AllowTrackingAllMachines();
					} else {
						await HardwareCheckerIntervalController.ResetTrackingOnlyRunningMachines();
					}

					// Detached before leaving, so later checks cannot change the interval for the
					// next screen.
					HardwareChecker.OnMachineHardwareChecked -= HardwareCheckerOnMachineHardwareChecked;

					if (!await NavigateToNextStep(type.ToString()))
					{
						// Navigation was refused. Loading is cleared so the customer can choose
						// again.
						IsLoading = false;

						return;
					}

					Logger.LogInformation("End ChooseMainService");
				}
				else
				{
					IsLoading = false;
				}
			}
			catch (Exception e)
			{
				Logger.LogError(e, "Global error ChooseService ChooseMainService");
				GoToUnavailable(nameof(ChooseService));
			}
			finally
			{
				await InvokeAsync(StateHasChanged);
			}
		}

		private async void OnScopedGuiPropertyChanged(object origin, PropertyChangedEventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName.Equals(nameof(ScopedGUIService.SelectedLanguage)))
				{
					await InvokeAsync(StateHasChanged);
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, "Error in OnScopedGuiPropertyChanged ");
			}
		}

		private async Task<bool> OnBackEventHandler()
		{
			// Cleared first so the handler runs only once.
			NavigationHelper.OnBack = null;
			ResetHardwareCheckerInterval();
			return await Task.FromResult(true);
		}

		private void ResetHardwareCheckerInterval() 
		{
			HardwareChecker.CheckInterval = 0;
			HardwareChecker.OnMachineHardwareChecked -= HardwareCheckerOnMachineHardwareChecked;
		}

		protected override Task<bool> NavigateToNextStep(string stepCode = "Next")
		{
			NavigationHelper.OnBack = null;

			ResetHardwareCheckerInterval();

			return base.NavigateToNextStep(stepCode);
		}

		protected override void GoToUnavailable([CallerMemberName] string caller = "", [CallerLineNumber] int sourceLineNumber = 0, [CallerFilePath] string file = "")
		{
			NavigationHelper.OnBack = null;

			ResetHardwareCheckerInterval();

			base.GoToUnavailable(caller, sourceLineNumber, file);
		}

		private uint GetTotalStepNb(MachineType type)
		{
			uint steps = 5;
			
			// Display SmsNotif page with modification of stepNb
			if (UiCOnfiguration.Value.DisplaySmsNotif && type is MachineType.Washer)
			{
				steps++;
			}

			return steps;
		}

		private async Task<int> GetDryerStatusAsync(string machineId, CancellationToken token)
		{
			// -1 stays when the call fails. It counts as neither crease removal (0) nor available
			// (> 0), so a failed dryer changes no flag.
			var maxDryingTime = -1;
			// If the slot isn't free within 1000 ms, the query runs anyway without it, so a slow
			// call delays others by at most a second instead of blocking them.
			if (await semaphoreSlim.WaitAsync(1000))
			{
				try
				{
					maxDryingTime = await HardwareClient.GetDryerAvailableRemainingTime(machineId, token);
				}
				catch (Exception e)
				{
					Logger.LogError(e, "Error in " + nameof(HardwareClient) + "." + nameof(HardwareClient.GetDryerAvailableRemainingTime) + ": ");
				}
				finally
				{
					semaphoreSlim.Release();
				}
			}
			else
			{
				try
				{
					maxDryingTime = await HardwareClient.GetDryerAvailableRemainingTime(machineId, token);
				}
				catch (Exception ex)
				{
					Logger.LogError(ex, "Error in " + nameof(HardwareClient) + "." + nameof(HardwareClient.GetDryerAvailableRemainingTime) + ": ");
				}
			}

			return maxDryingTime;
		}

		private async Task UpdateMachinesStatusAsync()
		{
			// We test as soon as possible if the function has been canceled
			if (_cts?.IsCancellationRequested ?? false)
			{
				return;
			}

			try {
				// Both availability flags restart at false on every pass. The crease, message and
				// bubble flags start from their last values, so crease removal stays set until an
				// available dryer clears it.
				var _IsAnyDryerAvailable = false;
				var _IsAnyWasherAvailable = false;
				var _IsAllDryerInCreaseRemoval = IsAllDryerInCreaseRemoval;
				bool _IsShowCreaseRemovalMessage = IsShowCreaseRemovalMessage;
	            bool _IsAnyWasherBlubAvailable = IsAnyWasherBlubAvailable;

				// Machine checks run concurrently and write the shared locals. They only ever set
				// them to true, so overlapping writes agree. A dryer found early only spares
				// queries that have not started yet.
				await Task.WhenAll(Context.Machines.Where(m => m.IsMachineAvailable()).Select
				(async machine =>
				{
					try
					{
						if (machine.Type == MachineType.Washer)
						{
							_IsAnyWasherAvailable = true;
							return;
						}

						// Dispose can null _cts during an await, so it is read again here before
						// taking the token.
						if (_cts != null)
						{
							var token = _cts?.Token;
							if (token == null || token.Value.IsCancellationRequested)
							{
								// If cancellation is requested, exits for the machine
								return;
							}

							// If there hasn't been any dryers available yet (like 30min remaining for example), we check the status of the dryer
							if (!_IsAnyDryerAvailable)
							{
								// The cast is valid because a null token already returned above.
								var maxDryingTime = await GetDryerStatusAsync(machine.Id, (CancellationToken)token);

								// We update the status if the dryer is in crease removal.
								if (maxDryingTime == 0 && UiCOnfiguration.Value.DisplayCreaseRemoval)
								{
									_IsAllDryerInCreaseRemoval = true;
								}

								// We update the status if the dryer is available (like 30min remaining for example)
								if (maxDryingTime > 0)
								{
									_IsAnyDryerAvailable = true;
								}
							}
						}
					}
					catch (Exception e)
					{
						Logger.LogError(e, "Error in UpdateMachinesStatusAsync for machine {MachineId}", machine.Id);
					}
				}));

				// One dryer with time left outweighs any number of dryers in crease removal.
				if (_IsAnyDryerAvailable)
				{
                    _IsAllDryerInCreaseRemoval = false;
                }

                if (!_IsAllDryerInCreaseRemoval & _IsShowCreaseRemovalMessage)
                {
                    _IsShowCreaseRemovalMessage = false;
                    await HideCreaseRemovalMessage();
                }

                // If there has been a washer available, we don't need to check the status of the script.
                if (_IsAnyWasherAvailable)
                {
                    _IsAnyWasherBlubAvailable = false;
                }
                else
                {
					IEnumerable<MachineUI> machines = Context.Machines.Where(x => x.Type == MachineType.Washer);
                    // No need for check if no running machine or not and wait cleanCycle
                    if (machines.All(x => x.IsDisabled || x.IsInError))
                    {
                        _IsAnyWasherBlubAvailable = false;
                    }
                    else
                    {
                        foreach (MachineUI? machine in machines)
                        {
                            // A washer counts only if it is usable, its reservation has ended, and
                            // no machine clean cycle started within the last CleanCycleDuration
                            // minutes. With a duration of 20, a cycle at 10:00 blocks it until
                            // 10:20.
                            if (!machine.IsDisabled && !machine.IsInError && machine.Reservation.ReservationEndDateTime < DateTime.Now)
                            {
                                if (CurrentTechCleaningCycleParser.Data.CurrentTechCleaningCycles.FirstOrDefault(x =>
                                    x.Type == TechCleaningCycleEnum.CleanCycle &&
                                    x.MachineId == machine.Id &&
                                    (x.Time.AddMinutes(Consts.CleanCycleDuration)) > DateTime.Now) == null)
                                {
                                    _IsAnyWasherBlubAvailable = true;
									break;
                                }
                            }
                        }
                    }
                }

				// Log only when a status changes
				if (IsAnyDryerAvailable != _IsAnyDryerAvailable || IsAnyWasherAvailable != _IsAnyWasherAvailable || IsAllDryerInCreaseRemoval != _IsAllDryerInCreaseRemoval || IsShowCreaseRemovalMessage != _IsShowCreaseRemovalMessage || IsAnyWasherBlubAvailable != _IsAnyWasherBlubAvailable)
				{
					Logger.LogInformation("Machines button updated: ShowDryerButton=IsAnyDryerAvailable={IsAnyDryerAvailable}, ShowWasherButton=IsAnyWasherAvailable={IsAnyWasherAvailable}, ShowDryerBubble=IsAllDryerInCreaseRemoval={IsAllDryerInCreaseRemoval}, IsShowCreaseRemovalMessage={IsShowCreaseRemovalMessage}, IsAnyWasherBlubAvailable={IsAnyWasherBlubAvailable}", _IsAnyDryerAvailable, _IsAnyWasherAvailable, _IsAllDryerInCreaseRemoval, _IsShowCreaseRemovalMessage, _IsAnyWasherBlubAvailable);
				}

				// All flags are assigned together after the checks, so a render never shows a
				// half-computed state.
				IsAnyDryerAvailable = _IsAnyDryerAvailable;
				IsAnyWasherAvailable = _IsAnyWasherAvailable;
				IsAllDryerInCreaseRemoval = _IsAllDryerInCreaseRemoval;
				IsShowCreaseRemovalMessage = _IsShowCreaseRemovalMessage;
	            IsAnyWasherBlubAvailable = _IsAnyWasherBlubAvailable;


				// We call InvokeAsync(StateHasChanged) only if the cancellation is not requested
				if (_cts?.IsCancellationRequested == false)
				{
					await InvokeAsync(StateHasChanged);
				}
			} catch (TaskCanceledException) {
				this.Logger.LogWarning("UpdateMachinesStatusAsync TaskCanceledException.");
			}
		}

		private async void MachineOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only machine changes matter. Any named property change triggers a full recompute.
			if (sender is not MachineUI)
			{
				return;
			}

			if (e.PropertyName != null)
			{
				await UpdateMachinesStatusAsync();
			}
		}

		protected async Task EndSelectLanguage()
		{
			DisplayLanguages = false;
			await InvokeAsync(StateHasChanged);
		}

		protected async Task SkipApp()
		{
			FidelityService.UserFidelityLoaded = true;
			ScopedGUIService.DisplayLanguesBtn = true;
			await InvokeAsync(StateHasChanged);
		}

		public async Task ShowCreaseRemovalWasherMessage()
		{
			Logger.LogInformation("Show Crease Removal Washer Message");
			IsShowCreaseRemovalWasherMessage = true;
			ScopedGUIService.DisplayLanguesBtn = false;
			ScopedGUIService.DisplayCustomerServiceBtn = false;
			await InvokeAsync(StateHasChanged);
		}

		public async Task HideCreaseRemovalWasherMessage()
		{
			Logger.LogInformation("Hide Crease Removal Washer Message");
			IsShowCreaseRemovalWasherMessage = false;
			// The buttons are set back to shown, not to their value before the message.
			ScopedGUIService.DisplayLanguesBtn = true;
			ScopedGUIService.DisplayCustomerServiceBtn = true;
			await InvokeAsync(StateHasChanged);
		}

		protected async Task ShowCreaseRemovalMessage()
		{
			Logger.LogInformation("Show Crease Removal Message");
			IsShowCreaseRemovalMessage = true;
			ScopedGUIService.DisplayLanguesBtn = false;
			ScopedGUIService.DisplayCustomerServiceBtn = false;
			await InvokeAsync(StateHasChanged);
		}

		protected async Task HideCreaseRemovalMessage()
		{
			Logger.LogInformation("Hide Crease Removal Message");
			IsShowCreaseRemovalMessage = false;
			ScopedGUIService.DisplayLanguesBtn = true;
			ScopedGUIService.DisplayCustomerServiceBtn = true;
			await InvokeAsync(StateHasChanged);
		}

		protected Dictionary<string, bool> MachinesStatusDict { get; set; } = new();
	}
}
