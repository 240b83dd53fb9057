using System.Collections.Generic;
using System.Linq;
using ServiceUI.Services.Configuration.Localization;
using ServiceUI.Services.i18n.Abstractions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ServiceUI.Services.i18n;

/// <summary>
/// Serves translated strings for CountryLanguage, which may be a regional variant of Language
/// chosen from the override list.
/// </summary>
public class Exceli18nService : II18nService
{
    private readonly ILogger<Exceli18nService> _logger;

    private readonly ILocalizationUI _localization;
    
    private readonly IOptions<Localization> _localizationInformation;

    private string _language;

    public string CountryLanguage { get; set; }

    public string Language
    {
        get => _language;
        // Every assignment recomputes CountryLanguage, so a value written directly to
        // CountryLanguage is lost on the next language change.
        set
        {
            _language = value;
            UpdateCountryLanguage();
        }
    }

    public string DefaultLanguage { get; }

    public List<string> SupportedLanguages => _localization.SupportedLanguages;

    public Exceli18nService(ILocalizationUI localization, ILogger<Exceli18nService> logger, IOptions<Localization> localizationInformation)
    {
        _logger = logger;
        _localization = localization;
        _localizationInformation = localizationInformation;
        DefaultLanguage = _localizationInformation.Value.Language ?? "en";
        Language = _localizationInformation.Value.Language ?? "en";
    }

    private void UpdateCountryLanguage()
    {
        //Try to set country culture for money formatting
        CountryLanguage = _language;
        if (_localizationInformation?.Value?.CountryLanguageOverride?.Length > 0)
        {
            // The first override that starts with the language plus an underscore wins, e.g. "fr"
            // picks "fr_BE". With no match, CountryLanguage equals Language.
            var line = _localizationInformation?.Value?.CountryLanguageOverride?.FirstOrDefault(x => x.StartsWith(_language + "_"));
            if (!string.IsNullOrEmpty(line))
            {
                CountryLanguage = line;
            }
        }
    }

    /// <summary>
    /// Lookup failures are logged and become an empty string, so a bad key renders blank instead of
    /// breaking the page. The log shows Language, while the lookup used CountryLanguage.
    /// </summary>
    public string GetString(string key)
    {
        try
        {
            return _localization.Get(key, CountryLanguage);
        }
        catch (System.Exception e)
        {
            _logger.LogWarning(e, $"Unable to retrieve string for key '{key}' and for language '{Language}' ");
            return string.Empty;
        }
    }
}
