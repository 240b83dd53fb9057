using System.Collections.Generic;

namespace ServiceUI.Services.i18n.Abstractions;

/// <summary>
/// Translated texts in the current language, implemented by <see cref="Exceli18nService"/>.
/// </summary>
public interface II18nService
{
    string CountryLanguage { get; set; }
    string Language { get; set; }
    string DefaultLanguage { get; }
    List<string> SupportedLanguages { get; }
    string GetString(string key);
}
