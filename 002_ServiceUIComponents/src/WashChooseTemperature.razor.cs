using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using ServiceUI.Models.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// Temperature choice for the basket's washer. With exactly one temperature the page moves on
    /// by itself, or steps back when the user returned from the next page.
    /// </summary>
    public class WashChooseTemperatureBase : ServiceUIComponentBase, IDisposable
    {
        [Inject]
        private ILogger<WashChooseTemperatureBase> Logger { get; set; }

        protected List<ProgramChoice> programPrices;
        public string SelectedTemperature { get; set; }

        #region Lifecycle
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            try
            {
                if (firstRender)
                {
                    IsLoading = true;
                    ScopedGUIService.HideBackButton = false;
                    await InvokeAsync(StateHasChanged);
                    Logger.LogInformation("Begin WashChooseTemperature");
                    NavigationHelper.OnBack = GoBackAsync;
                    // Disabled programs are dropped. Record equality makes Distinct merge programs
                    // with equal temperature and price. For example, two 40 programs at 3.50 give
                    // one entry, while 40 at 3.50 and 40 at 4.00 stay as two. A null machine
                    // leaves the list null.
                    programPrices = Basket.Machine?.Programs.Where(p => !p.Disabled)
                                                            .Select(p => new ProgramChoice(p.Temperature, p.Price))
                                                            .Distinct()
                                                            .ToList();
                    if (!(await NavigateOnOneTemp()))
                    {
                        IsLoading = false;
                        await InvokeAsync(StateHasChanged).ConfigureAwait(true);
                    }

                    // An empty list also gets here with IsLoading already false from the branch
                    // above.
                    if ((programPrices is null) || (programPrices.Count == 0))
                    {
                        IsLoading = false;
                        Logger.LogCritical("No temperatures available for washer {Machine}", Basket.Machine);
                        GoToUnavailable();
                    }

                    if (IsLoading == false)
                    {
                        IsLoading = false;
                        ScopedGUIService.HideBackButton = false;
                    }

                    await InvokeAsync(StateHasChanged).ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Global exception in OnInitialzed WashChooseTemperatureBase");
                GoToUnavailable();
            }
        }

        /// <summary>
        /// Registered as NavigationHelper.OnBack. It shows the loader while the back navigation
        /// happens.
        /// </summary>
        public async Task<bool> GoBackAsync()
        {
            IsLoading = true;
            await InvokeAsync(StateHasChanged);
            return true;
        }

        /// <summary>
        /// Returns true whenever exactly one temperature exists, whether it moved forward or back,
        /// so the caller keeps the loader up.
        /// </summary>
        public async Task<bool> NavigateOnOneTemp()
        {
            bool res = false;
            if (programPrices.Count == 1)
            {
                res = true;
                var lastUri = NavigationHelper.LastUri;
                var nextStep = await NavigationHelper.GetNextStepUri("Next");

                // A last URI ending with the next step's URI means the user came back from it.
                // Choosing the only temperature again would send them straight forward, so the
                // selection is cleared and the page goes back instead.
                if (!lastUri.EndsWith(nextStep))
                {
                    var prog = programPrices.First();
                    // Must be false first, otherwise the IsLoading guard in
                    // UserChooseTemperatureAsync returns without choosing.
                    IsLoading = false;
                    Logger.LogInformation("{Temp} is the only washer temperature available", prog.Temperature);
                    await UserChooseTemperatureAsync(prog);
                }
                else
                {
                    Logger.LogDebug("Only one washer temp and going from next page so skipping this page and going back");
                    // Machine, temperature, addons and saved price are all cleared so the earlier
                    // page starts from an empty selection.
                    Basket.Addons.Clear();
                    Basket.Temperature = "";
                    Basket.Machine = null;
                    Context.CurrentTransaction.Temperature = "";
                    SavedPrice = 0m;
                    await BackPreviousPage(false);
                }
            }

            return res;
        }

        protected async Task UserChooseTemperatureAsync(ProgramChoice prog)
        {
            // Ignores taps while a choice or load is in progress.
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;
                await InvokeAsync(StateHasChanged).ConfigureAwait(true);
                if (prog is object)
                {
                    Logger.LogInformation($"User click on: wash temp {prog.Temperature} with price {prog.Price}");
                    // Addons and the saved price reset only when the temperature changes. Picking
                    // the same one again keeps the addons.
                    if (!prog.Temperature.Equals(Basket?.Temperature))
                    {
                        Basket.Addons.Clear();
                        Basket.Temperature = prog.Temperature;
                        Context.CurrentTransaction.Temperature = prog.Temperature;
                        SavedPrice = prog.Price;
                    }
                    await NavigateToNextStep("Next");
                }
                else
                {
                    Logger.LogWarning($"Calling ChooseTemperature with empty temperature");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, $"Global error when trying to choose temperature {prog.Temperature} with price {prog.Price}");
                GoToUnavailable();
            }
            finally
            {
                IsLoading = false;
                await InvokeAsync(StateHasChanged).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Value equality over both fields is what Distinct relies on.
        /// </summary>
        protected record ProgramChoice(string? Temperature, decimal Price);
        #endregion

        #region IDisposable
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (disposedValue)
            {
                return;
            }

            if (disposing)
            {
                // Cleared so the helper no longer calls back into a disposed page.
                NavigationHelper.OnBack = null;
            }

            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
    }
}
