using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using NLog;

namespace draveza.toolkit.Localization
{
    /// <inheritdoc />
    public class Localization : ILocalization
    {
        /// <summary>
        /// Not readonly because ChangeFile replaces it. ChangeFile disposes the current workbook
        /// before opening the next one.
        /// </summary>
        private XLWorkbook _workBook;

        private readonly IProjectInformations _projectInfo;
        private readonly ILogger<Localization> _logger;

        /// <summary>
        /// Ctor.
        /// Create a new instance
        /// </summary>
        /// <param name="projectInfo"></param>
        /// <param name="logger"></param>
        public Localization(IProjectInformations projectInfo, ILogger<Localization> logger)
        {
            _projectInfo = projectInfo;
            _logger = logger;
            // texts.xlsx is the default file. Both ChangeFile overloads also reopen it when a
            // change fails.
            _workBook = new XLWorkbook(_projectInfo.GetLocalizationFile("texts.xlsx"));
        }

        /// <inheritdoc />
        public bool ChangeFile(string file)
        {
            try
            {
                _workBook.Dispose();
                _workBook = new XLWorkbook(_projectInfo.GetLocalizationFile(file));
                return true;
            }
            catch (Exception e)
            {
                // On any failure the default texts.xlsx is reopened so later lookups still have a
                // workbook, and false is returned.
                _logger.LogError(e, "Error in ChangeFile ");
                _workBook = new XLWorkbook(_projectInfo.GetLocalizationFile("texts.xlsx"));
                return false;
            }
        }

        /// <inheritdoc />
        public bool ChangeFile(FileInfo locFileInfo)
        {
            try
            {
                _workBook.Dispose();
                _workBook = new XLWorkbook(locFileInfo.FullName);
                return true;
            }
            catch (Exception e)
            {
                // Same fallback as the name-based overload: the default workbook is reopened and
                // false is returned.
                _logger.LogError(e, "Error in ChangeFile ");
                _workBook = new XLWorkbook(_projectInfo.GetLocalizationFile("texts.xlsx"));
                return false;
            }
        }

        /// <inheritdoc />
        public string Get(string category, string id, string language)
        {
            // Gets the worksheet corresponding to category
            if (!_workBook.Worksheets.TryGetWorksheet(category, out IXLWorksheet? worksheet))
            {
                // A missing category sheet, an id not found in column A, or an unknown language
                // all yield an empty string, never null.
                return string.Empty;
            }

            // Search the row corresponding to id
            var rowIndex = worksheet.Column("A")
                .Cells()
                .FirstOrDefault(c => c?.Value?.ToString()?.ToLower() == id.ToLower())
                ?.Address.RowNumber;


            // If we have found the row, search the good value by language.
            if (rowIndex is not null)
            {
                // Ids and language headers are matched case-insensitively through ToLower. The
                // text is the cell where the id row meets the language column.
                var colIndex = GetLanguageColumn(worksheet, language);
                if (colIndex >= 0) return worksheet.Cell((int)rowIndex, colIndex).Value.ToString();
            }

            return string.Empty;
        }

        /// <inheritdoc />
        public IList<string> GetLanguageList(string category)
        {
            var ret = new List<string>();

            if (!_workBook.Worksheets.TryGetWorksheet(category, out IXLWorksheet? worksheet))
            {
                return ret;
            }

            // Row 1 holds the language headers and its first cell is skipped. Names come back
            // lower-cased, so a header "FR" is returned as "fr".
            ret = worksheet.Row(1).Cells().Skip(1).Select(c => c?.Value?.ToString()?.ToLower()).ToList();

            return ret;
        }

        /// <summary>
        /// Get the column corresponding to the specified language
        /// </summary>
        /// <param name="worksheet">The sheet corresponding to the specified category</param>
        /// <param name="language">Language to search</param>
        /// <returns>The column number corresponding search language</returns>
        private static int GetLanguageColumn(IXLWorksheet worksheet, string language)
        {
            // Checks row 1 of every column and returns the 1-based column number of the first
            // match, or -1 when no header matches.
            var col = worksheet.Columns().FirstOrDefault(col => col.Cell(1)?.Value?.ToString()?.ToLower() == language.ToLower())?.ColumnNumber();

            if (col is not null) return (int)col;

            return -1;
        }

        /// <summary>
        /// Get the localized amount
        /// </summary>
        /// <example> "19.99 €" for fr language </example>
        /// <param name="amount">The money amount to localize</param>
        /// <param name="culture">The specified culture</param>
        /// <param name="format">The format to use should we implemented this in the future</param>
        /// <returns></returns>
        public string GetLocalizedAmount(decimal amount, CultureInfo culture = null, string format = "0:C")
        {
            try
            {
                var globalInformations = _projectInfo.GetGlobalInformations();

                // A blank Symbol falls back to SymbolAlternative.
                var symbol = string.IsNullOrWhiteSpace(globalInformations?.Localization?.Currency?.Symbol)
                    ? globalInformations?.Localization?.Currency?.SymbolAlternative
                    : globalInformations.Localization.Currency.Symbol;

                if (!string.IsNullOrWhiteSpace(symbol))
                {
                    // Always two decimals and no space. For example, 19.9 with symbol "€" and
                    // BeforeAmount false gives "19.90€". The decimal separator follows the current
                    // culture.
                    return globalInformations.Localization.Currency.BeforeAmount
                        ? $"{symbol}{amount:0.00}"
                        : $"{amount:0.00}{symbol}";
                }

                // Without a symbol the plain decimal text is returned and keeps its own scale, so
                // 19.9m gives "19.9". Any exception gives the same result.
                return amount.ToString();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in GetLocalizedAmount ");
                return amount.ToString();
            }
        }

        private static int CountDecimalPlaces(decimal value)
        {
            if (value == decimal.Zero) return 0;
            value = decimal.Parse(value.ToString().TrimEnd('0'));
            return GetScale(value);
        }

        private static int GetScale(decimal value)
        {
            // Element 3 of GetBits stores the scale in bits 16–23, which is byte 2 on a
            // little-endian host. For example, 1.25m has scale 2.
            return BitConverter.GetBytes(decimal.GetBits(value)[3])[2];
        }
    }
}
