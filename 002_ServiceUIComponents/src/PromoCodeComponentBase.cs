using draveza.model.configuration.ui;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceUI.Models;
using System;
using System.Linq;

namespace ServiceUI.Components
{
    public class PromoCodeComponentBase : ServiceUIComponentBase
    {
        private string _promoCode;
        private bool? promoCodeIsInvalid;
        private bool? promoCodeIsAmountTooHigh;
        private bool? promoCodeServiceUnvalable;

        [Parameter] public string? Price { get; set; }

        [Parameter] public bool? PromoCodeIsInvalid
        {
            get
            {
                return promoCodeIsInvalid;
            }
            set
            {
                // The equality guard skips the Changed callback when the value is unchanged, so
                // the parent is not notified again needlessly.
                if (promoCodeIsInvalid == value) return;

                promoCodeIsInvalid = value;
                // The callback task is not awaited; the setter returns before the parent handles
                // it.
                PromoCodeIsInvalidChanged.InvokeAsync(value);
            }
        }
        [Parameter]
        public bool? PromoCodeIsAmountTooHigh
        {
            get
            {
                return promoCodeIsAmountTooHigh;
            }
            set
            {
                if (promoCodeIsAmountTooHigh == value) return;

                promoCodeIsAmountTooHigh = value;
                promoCodeIsAmountTooHighChanged.InvokeAsync(value);
            }
        }
        [Parameter]
        public bool? PromoCodeServiceUnvalable
        {
            get
            {
                return promoCodeServiceUnvalable;
            }
            set
            {
                if (promoCodeServiceUnvalable == value) return;

                promoCodeServiceUnvalable = value;
                PromoCodeServiceUnvalableChanged.InvokeAsync(value);
            }
        }

        [Parameter]
        public string? PromoCode
        {
            get
            {
                return this._promoCode;
            }
            set
            {
                if (this._promoCode == value)
                {
                    return;
                }
                this._promoCode = value;
                PromoCodeChanged.InvokeAsync(value);
            }
        }

        [Parameter]
        public decimal BasketAmount { get; set; }

        [Parameter] public EventCallback ValidatePromoCode { get; set; }
        [Parameter] public EventCallback IgnorePromoCode { get; set; }

        [Parameter] public EventCallback<string> PromoCodeChanged { get; set; }
        [Parameter] public EventCallback<bool?> PromoCodeIsInvalidChanged { get; set; }
        [Parameter] public EventCallback<bool?> promoCodeIsAmountTooHighChanged { get; set; }
        [Parameter] public EventCallback<bool?> PromoCodeServiceUnvalableChanged { get; set; }

        [Inject] private IOptions<SystemSettings> SystemOptions { get; set; }
        [Inject] private ILogger<PromoCodeComponentBase> Logger { get; set; }

        /// <summary>
        /// Default layout, kept unless the selected language has a non-blank configured layout.
        /// </summary>
        protected string KeyboardName { get; set; } = "qwerty-alphaNum";


        protected override void OnInitialized()
        {
            // Get associated culture setting
            CultureSetting cultureSetting = SystemOptions.Value.CultureSettings.FirstOrDefault(s => s.Culture == ScopedGUIService.SelectedLanguage.TwoLetterISOLanguageName);

            // Adapt keyboards selon system culture
            if (cultureSetting != null && !string.IsNullOrWhiteSpace(cultureSetting.MailKeyboardLayout))
            {
                // The mail keyboard layout setting is reused for promo code entry.
                KeyboardName = cultureSetting.MailKeyboardLayout;
            }
        }

        /* Events */

        protected void AddLetterToPromoCode(VirtualKeyboardItemClickedEventArgs item)
        {
            string keyTyped = item.KeyPressed.Value;

            try
            {
                // Any keypress clears earlier validation results so stale messages disappear while
                // editing.
                PromoCodeIsInvalid = null;
                PromoCodeIsAmountTooHigh = null;
                PromoCodeServiceUnvalable = null;

                // Back drops the last character, e.g. "AB12" becomes "AB1"; a null, empty or
                // whitespace-only code is left as is.
                if (keyTyped == "Back")
                {
                    if (!string.IsNullOrWhiteSpace(PromoCode))
                    {
                        PromoCode = PromoCode[0..^1];
                    }
                }
                else
                {
                    // Concatenating onto null acts as concatenating onto an empty string, so the
                    // first key gives just that key.
                    PromoCode += keyTyped;
                }

                // Re-renders so the typed code and the cleared messages show at once.
                StateHasChanged();
            }
            catch (Exception ex)
            {
                // Errors are only logged; the code keeps whatever state it had reached.
                Logger.LogError(ex, "Unable to add '{Letter}' to promoCode (current = {PromoCode})", keyTyped, PromoCode);
            }
        }
    }
}
