using draveza.model.configuration.global;

namespace ServiceUI.Services.Configuration.Localization
{
    /// <summary>
    /// The kiosk's language, phone prefix and currency, bound from the "Localization" section,
    /// with the regional variants that may replace a language (e.g. "fr_BE").
    /// </summary>
    public class Localization : LocalizationModel
    {
        public string[] CountryLanguageOverride { get; set; }
    }
}
