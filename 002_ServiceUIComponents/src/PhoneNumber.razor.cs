using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using PhoneNumbers;
using ServiceUI.Models.Order;
using ServiceUI.Services;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using ServiceUI.Services.Configuration.Localization;
using ServiceUI.Services.Tools;


namespace ServiceUI.Components
{
    /// <summary>
    /// Phone-number entry for end-of-wash SMS. Digits come from the virtual keyboard and are
    /// checked with libphonenumber against the selected country.
    /// </summary>
    public class PhoneNumberBase : ServiceUIComponentBase
    {
        [Inject] protected IOptions<Localization> LocalizationInformation { get; set; }
        [Parameter] public string InitialValue { get; set; } = string.Empty;
        [Parameter] public Func<string, Task> OnValidateAsync { get; set; }

        protected string ServiceTitle { get; set; }

        [Parameter] public CountryModel SelectedCountry { get; set; }

        public List<CountryModel> Countries { get; set; }
        [Inject] private ICountryService CountryService { get; set; }
        [Inject] private ITimerService TimerService { get; set; }

        [Parameter]
        public string PhoneNumber { get; set; }

        [Inject] private ILogger<PhoneNumberBase> Logger { get; set; }

        /// <summary>
        /// Null until Validate runs. Every key press resets it.
        /// </summary>
        protected bool? IsValid;


        /// <summary>
        /// Lists the supported countries, those of CustomSortFirst first and in its order, the
        /// others by name; starts from the number and country given, else from the country of the
        /// kiosk's phone prefix, else the first of the list.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            Countries = CountryService.GetSupportedCountries()
                .Select(CountryService.GetCountryModel)
                .Where(c => c != null)
                .OrderBy(c => CustomSortFirst.Contains(c.Code) ? CustomSortFirst.IndexOf(c.Code) : CustomSortFirst.Count)
                .ThenBy(c => c.Name)
                .ToList();
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                PhoneNumber = InitialValue;
            }
            var prefix = LocalizationInformation.Value.PhonePrefix?.TrimStart('+');
            SetSelectedCountry(SelectedCountry
                ?? Countries.FirstOrDefault(c => c.PhoneCode?.TrimStart('+') == prefix)
                ?? Countries.FirstOrDefault());
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender)
            {
                // Called only on the first render, so the scroll listener is registered once.
                await JSRuntime.InvokeVoidAsync("phoneNumberContent");
                await JSRuntime.InvokeVoidAsync("addScrollEventListener", "dropdown-content", DotNetObjectReference.Create(this));
            }
        }

        protected async Task AddCharToPhoneNumber(VirtualKeyboardItemClickedEventArgs item)
        {
            IsValid = null;
            var chara = item.KeyPressed.Value;
            try
            {
                if (chara == "Back")
                {
                    if (!string.IsNullOrWhiteSpace(PhoneNumber))
                    {
                        PhoneNumber = PhoneNumber[..^1];
                    }
                }
                else if (IsNotPhoneNumberMaximumSize() && int.TryParse(chara, out _))
                {
                    PhoneNumber += chara;
                }

                await InvokeAsync(StateHasChanged);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to add car '{Chara}' to phone number", chara);
            }
        }
        private bool IsNotPhoneNumberMaximumSize()
        {
            // https://stackoverflow.com/questions/14531679/normal-on-phone-number-length
            var phonenumberLength = PhoneNumber?.Length ?? 0;

            // Allows at most 15 digits. At 14 digits, 14 + 1 < 16 lets the 15th through. At 15
            // digits, 16 < 16 fails.
            return phonenumberLength + 1 < 16;
        }
        protected void Validate()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(PhoneNumber))
                {
                    IsValid = false;
                    return;
                }
                var phoneUtil = PhoneNumberUtil.GetInstance();
                var countryCode = PhoneNumber;

                // One leading trunk zero is dropped before the country prefix is added. With
                // PhoneCode "+33", "0612345678" becomes "+33612345678".
                if (countryCode.StartsWith('0'))
                {
                    countryCode = countryCode[1..];
                }

                string internationalNumber = SelectedCountry.PhoneCode + countryCode;

                PhoneNumbers.PhoneNumber phoneNumberLib;

                try
                {
                    // Parse throws on input it cannot read. That is treated as an invalid number,
                    // not as an error page.
                    phoneNumberLib = phoneUtil.Parse(internationalNumber, SelectedCountry.Code);
                    IsValid = phoneUtil.IsValidNumber(phoneNumberLib);
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Unable to parse PhoneNumber");
                    IsValid = false;
                    return;
                }

                if (IsValid.GetValueOrDefault())
                {
                    Basket.PhoneNumber = countryCode; // Set the raw number without the 0
                    // The callback gets the digits as typed, with any leading zero, while the
                    // basket keeps them without it. It is not awaited.
                    _ = OnValidateAsync?.Invoke(PhoneNumber);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Unable to close PhoneNumber component");
                GoToUnavailable();
            }
        }

        /// <summary>
        /// Keeps the component and the basket pointing at the same country.
        /// </summary>
        public void SetSelectedCountry(CountryModel country)
        {
            SelectedCountry = country;
            Basket.SelectedCountry = country;
        }
        /// <summary>
        /// Called from the JS scroll listener. Scrolling the country list counts as activity and
        /// resets the inactivity timer.
        /// </summary>
        [JSInvokable]
        public void OnScroll(double scrollTop, double scrollHeight, double clientHeight)
        {
            TimerService.CreateOrResetTimer();
        }

        #region INTERNATIONAL OPTIMISATION

        public List<string> CustomSortFirst = new()
        {
            "FR",
            "GB",
            "IE",
            "NL",
            "DE",
            "ES",
            "PT",
            "IT",
            "PL",
            "TR",
        };
        #endregion
    }
}
