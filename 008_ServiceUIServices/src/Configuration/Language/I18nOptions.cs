namespace ServiceUI.Services.Configuration.Language
{
    /// <summary>
    /// The translations workbook, beside the executable; bound from the "i18n" section.
    /// </summary>
    public class I18nOptions
    {
        public string ExcelFileName { get; set; }
    }
}
