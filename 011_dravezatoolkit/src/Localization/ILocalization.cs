using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace draveza.toolkit.Localization
{
    /// <summary>
    /// Texts read from the localization workbook, and amounts formatted with the currency.
    /// </summary>
    public interface ILocalization
    {
        bool ChangeFile(string file);
        bool ChangeFile(FileInfo locFileInfo);
        string Get(string category, string id, string language);
        IList<string> GetLanguageList(string category);
        string GetLocalizedAmount(decimal amount, CultureInfo culture = null, string format = "0:C");
    }
}
