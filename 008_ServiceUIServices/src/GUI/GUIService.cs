using draveza.model.configuration.ui;
using ServiceUI.Services.Configuration;
using ServiceUI.Services.Configuration.Localization;
using ServiceUI.Services.GUI.Abstractions;
using ServiceUI.Services.Tools;
using Microsoft.Extensions.Options;

namespace ServiceUI.Services.GUI;

public class GUIService : NotifyPropertyChangedBase, IGUIService
{
    public IOptions<Localization> _localizationInformation;

    public string Cursor
    {
        get => _cursor;
        set => SetValue(ref _cursor, value);
    }

    private IOptions<SystemSettings> Settings { get; set; }

    private string _cursor = "auto";

    public GUIService(IOptions<SystemSettings> settings, IOptions<Localization> localizationInformation)
    {
        _localizationInformation = localizationInformation;
        Settings = settings;
        Cursor = Settings.Value.Cursor;
    }

    /// <summary>
    /// Amounts of 1000 and above drop their decimals, e.g. 1234.56 becomes "1235", while 12.5
    /// becomes "12.50". Digits follow the current culture's decimal separator.
    /// </summary>
    public string GetFormattedAmount(decimal value)
    {
        // A blank Symbol falls back to SymbolAlternative. When both are blank, the amount is
        // returned unformatted, without a symbol or fixed decimals.
        string CurrencySymbol = (string.IsNullOrWhiteSpace(_localizationInformation.Value.Currency?.Symbol) ? _localizationInformation.Value.Currency?.SymbolAlternative : _localizationInformation.Value.Currency.Symbol);
        if (!string.IsNullOrWhiteSpace(CurrencySymbol))
        {
            string displayedValue;
            if (value >= 1e3M)
            {
                displayedValue = value.ToString("0");
            }

            else
            {
                displayedValue = value.ToString("0.00");
            }

            // Currency cannot be null here, because a non-blank symbol was read from it.
            if (_localizationInformation.Value.Currency.BeforeAmount)
            {
                return CurrencySymbol + " " + displayedValue;
            }

            return displayedValue + " " + CurrencySymbol;
        }

        return value.ToString();
    }
}
