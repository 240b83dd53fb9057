using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Options;
using ServiceUI.Services.GUI;
using ServiceUI.Services.Configuration.SleepMode;
using System.Globalization;
using System.Linq;
using System;
using System.Threading.Tasks;

namespace ServiceUI.Components.SleepMode
{
    /// <summary>
    /// Sleep page logic: picks today's configured entry and shows the time the machine is available
    /// again.
    /// </summary>
    public class SleepModeBase : ServiceUIComponentBase
    {
        #region Injects

        [Inject] protected IOptions<SleepModeConfiguration> SleepModeConfiguration { get; set; }

        [Inject] private IScopedGuiService ScopedGuiService { get; set; }

        #endregion

        protected string DisplayTime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Loading starts as true, so the first render shows only the loader until
            // OnAfterRenderAsync fills DisplayTime.
            IsLoading = true;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            // This runs once, after the loader has been shown. Later renders reuse DisplayTime.
            if (firstRender)
            {
                // The match uses the English DayOfWeek name, such as "Monday", ignoring case.
                // Configured DayName values must be spelled that way. With no entry for today, the
                // next enabled day gives the time shown.
                var sleepModeDay = SleepModeConfiguration.Value.SleepModeDays.
                    FirstOrDefault(x=>x.DayName.Equals(DateTimeOffset.Now.DayOfWeek.ToString(), StringComparison.OrdinalIgnoreCase))
                    ?? FindNextEnabledDay();

                // The sleep page hides the back and language buttons.
                ScopedGuiService.HideBackButton = true;
                ScopedGuiService.DisplayLanguesBtn = false;
                 
                IsLoading = false;

                if (sleepModeDay != null)
                {
                    var now = DateTime.Now;
                    var startTime = now.Date.AddHours(sleepModeDay.StartHour).AddMinutes(sleepModeDay.StartMinute);
                    var endTime = now.Date.AddHours(sleepModeDay.EndHour).AddMinutes(sleepModeDay.EndMinute);

                    // Only the end time is shown, as 24-hour HH:mm in the invariant culture. For
                    // example, EndHour 7 and EndMinute 5 show "07:05".
                    DisplayTime = GetString("sleepmode.hours") + " " + endTime.ToString("HH:mm", CultureInfo.InvariantCulture);
                }

                // State changed inside OnAfterRenderAsync does not re-render by itself, so the
                // render is requested explicitly to swap the loader for the page.
                await InvokeAsync(StateHasChanged);
            }
        }

        private SleepModeDay FindNextEnabledDay()
        {
            var today = DateTimeOffset.Now;
            for (int i = 1; i <= 7; i++)
            {
                int dayNumber = (int)today.DayOfWeek + i;
                string dayName = ((DayOfWeek)(dayNumber % 7)).ToString();

                var sleepDay = SleepModeConfiguration.Value.SleepModeDays.FirstOrDefault(day =>
                {
                    return day.DayName.Equals(dayName, StringComparison.OrdinalIgnoreCase) && day.Enabled;
                });

                if (sleepDay is not null)
                    return sleepDay;
            }

            return null;
        }
    }
    
    [Layout(typeof(Shared.StepLayout))]
    [Route("/sleepmode")]
    public class SleepMode : SleepModeBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While loading, only the loader is emitted, so DisplayTime is never shown empty.
            if (IsLoading)
            {
                builder.OpenComponent<Shared.Common.Loader>(0);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "sleep-mode-page-container");
            builder.AddAttribute(3, "b-uyi6xgtpe5");

            builder.OpenComponent<Shared.Common.PerimeterAndSpiral>(4);
            builder.CloseComponent();

            builder.AddMarkupContent(5, "\n        <img id=\"sleep-mode-image-top\" src=\"images/newDesign/sleepMode.png\" b-uyi6xgtpe5>\n\n        ");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "sleep-mode-body-container");
            builder.AddAttribute(8, "b-uyi6xgtpe5");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "id", "sleep-mode--title_");
            builder.AddAttribute(11, "b-uyi6xgtpe5");
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "b-uyi6xgtpe5");
            builder.AddContent(14, GetString("sleepmode.title"));
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(15, "\n            ");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "sleep-mode-component-container");
            builder.AddAttribute(18, "b-uyi6xgtpe5");

            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "sleep-mode-span-body-text");
            builder.AddAttribute(21, "b-uyi6xgtpe5");
            builder.AddContent(22, GetString("sleepmode.body"));
            builder.CloseElement();

            builder.AddMarkupContent(23, "\n                ");

            builder.OpenElement(24, "span");
            builder.AddAttribute(25, "class", "sleep-mode-span-body-text-hours");
            builder.AddAttribute(26, "b-uyi6xgtpe5");
            builder.AddContent(27, DisplayTime);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
