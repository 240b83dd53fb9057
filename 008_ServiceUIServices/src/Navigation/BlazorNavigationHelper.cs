using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using ServiceUI.Services.Configuration.Abstractions;
using ServiceUI.Services.Configuration.UiConfiguration;
using ServiceUI.Services.GUI;
using ServiceUI.Services.Navigation.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ServiceUI.Services.Navigation
{
    /// <summary>
    /// Tracks the last and current URIs and resolves the next workflow page from the configured
    /// steps.
    /// </summary>
    public class BlazorNavigationHelper : INavigationHelper, IDisposable
    {
        private readonly NavigationManager _navigationManager;
        private readonly IAppStepResolver _stepResolver;
        private readonly IScopedGuiService _scopedGuiService;
        private readonly UiConfiguration _uiConfiguration;
        public string LastUri { get; private set; } = "/";
        public string CurrentUri { get; private set; } = "/";

        public Func<Task<bool>> OnBack { get; set; }

        public bool KeepNextBackButtonHidden { get; set; }

        public BlazorNavigationHelper(IOptions<UiConfiguration> configuration, NavigationManager navigationManager, IAppStepResolver stepResolver, IScopedGuiService guiService)
        {
            _navigationManager = navigationManager;
            _stepResolver = stepResolver;
            _scopedGuiService = guiService;
            // Removing first means this instance's handler is never attached twice.
            _navigationManager.LocationChanged -= NavigationManagerOnLocationChanged;
            _navigationManager.LocationChanged += NavigationManagerOnLocationChanged;
            _uiConfiguration = configuration.Value;
        }

        /// <summary>
        /// stepCode picks an event by Id, falling back to the first event. Any step, event or
        /// target that cannot be resolved gives "/".
        /// </summary>
        public async Task<string> GetNextStepUri(string stepCode = "Next")
        {
            var steps = await _stepResolver.GetSteps().ConfigureAwait(false);

            var nextStep = "/";
            var currentComponent = _navigationManager.Uri.Replace(_navigationManager.BaseUri, "");

            if (currentComponent.Contains("/"))
            {
                currentComponent = currentComponent.Split('/')[0];
            }

            // On the index page the UI flags decide in this priority order, and both the steps and
            // stepCode are ignored.
            if (string.IsNullOrWhiteSpace(currentComponent))
            {
                if (_uiConfiguration.DisplayUKATLPages)
                {
                    return "termsAndConditions";
                }
                else if (_uiConfiguration.DisplayHeavyDutyPages)
                {
                    return "heavydutyalert";
                }
                else if (_uiConfiguration.DisplayTeldazoPage)
                {
                    return "teldazo";
                }
                else
                {
                    return "choosemainservice";
                }
            }

            // Uri is matched exactly and case-sensitively, while the step name below is matched
            // ignoring case.
            var currentStep = steps.FirstOrDefault(s => s.Uri == currentComponent);
            if (currentStep == null)
            {
                nextStep = "/";
            }
            else
            {
                var forcedStepEvent = currentStep.Events.Find(s => s.Id == stepCode) ?? currentStep.Events.FirstOrDefault();
                var nextStepId = forcedStepEvent?.GoTo;
                if (string.IsNullOrWhiteSpace(nextStepId))
                {
                    nextStep = "/";
                }
                else
                {
                    var nextStepConfig = steps.FirstOrDefault(s => s.Name.Equals(nextStepId, StringComparison.CurrentCultureIgnoreCase));
                    if (nextStepConfig == null)
                    {
                        nextStep = "/";
                    }
                    else
                    {
                        nextStep = nextStepConfig.Uri;
                    }
                }
            }
            return nextStep;
        }

        /// <summary>
        /// Unsubscribing stops the NavigationManager from calling into a disposed helper.
        /// </summary>
        public void Dispose()
        {
            _navigationManager.LocationChanged -= NavigationManagerOnLocationChanged;
        }

        /// <summary>
        /// KeepNextBackButtonHidden suppresses the reset for exactly one navigation. Every other
        /// navigation shows the back button again.
        /// </summary>
        private void NavigationManagerOnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            LastUri = CurrentUri;
            CurrentUri = e.Location;
            if (KeepNextBackButtonHidden)
            {
                KeepNextBackButtonHidden = false;
                return;
            }

            _scopedGuiService.HideBackButton = false;
        }
    }
}
