using System.Collections.Generic;

namespace ServiceUI.Services.i18n;

/// <summary>
/// The translations workbook, implemented by <see cref="LocalizationUI"/>.
/// </summary>
public interface ILocalizationUI
{
    List<string> SupportedLanguages { get; }
    string Get(string id, string language);
}
