using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using ServiceUI.Services.Configuration.Language;
using Microsoft.Extensions.Options;

namespace ServiceUI.Services.i18n;

/// <summary>
/// Reads translations from the first worksheet. Column A holds the keys, and row 1 holds one
/// lower-cased language code per column.
/// </summary>
public class LocalizationUI : ILocalizationUI
{
    public LocalizationUI(IOptions<I18nOptions> options)
    {
        FileInfo file = new FileInfo(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, options.Value.ExcelFileName));

        // The workbook is loaded once and kept in memory, so edits to the file need a restart.
        _workBook = new XLWorkbook(file.FullName);

        SupportedLanguages = _workBook.Worksheets.First()
                                  .Row(1)        // get the first row
                                  .Cells()       // get all the cells in this row
                                  .Skip(1)       // skip the first cell, as it's used as the key and you don't want to include it's value
                                  .Select(c => c?.Value?.ToString()?.ToLower()) // for each cell, write out it's value
                                  .ToList();
    }

    private readonly XLWorkbook _workBook;
    public List<string> SupportedLanguages { get; init; }

    /// <summary>
    /// Keys match case-insensitively, and with duplicate keys the first row wins. The result is an
    /// empty string when either the key or the language column is not found.
    /// </summary>
    public string Get(string id, string language)
    {
        string value = string.Empty;

        var worksheet = _workBook.Worksheets.First();

        var keyRow = worksheet.Column("A").Cells()         // Get cells in column A
                              .FirstOrDefault(c => c?.Value?.ToString()?.ToUpperInvariant() == id.ToUpperInvariant());   // Find cell whose value is the key we are looking for

        if (keyRow != null)
        {
            var address = keyRow.Address;

            var languageColumn = GetLanguageColumn(worksheet, language);

            if (languageColumn >= 0)
            {
                value = worksheet.Cell(address.RowNumber, languageColumn).Value.ToString();
            }
        }

        return value;
    }

    private static int GetLanguageColumn(IXLWorksheet worksheet, string language)
    {
        // Matches the header case-insensitively and returns -1 when no column matches, which Get
        // treats as "no translation".
        var languageColumn = worksheet.Columns().FirstOrDefault(col => col.Cell(1)?.Value?.ToString()?.ToLower() == language.ToLower())?.ColumnNumber();

        if (languageColumn != null)
        {
            return languageColumn.Value;
        }

        return -1;
    }
}
