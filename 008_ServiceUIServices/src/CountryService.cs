using ClosedXML.Excel;
using EmojiOne;
using draveza.toolkit;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using ServiceUI.Models.Order;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace ServiceUI.Services
{
    /// <summary>
    /// Reads country names and dialling codes from JSON once at construction. Supported countries
    /// come from flag emojis in the workbook, and flag images are cached on disk as PNG files named
    /// by country code.
    /// </summary>
    public class CountryService : ICountryService
    {
        private readonly XLWorkbook _workBook;
        private static readonly Regex FlagRegex = new Regex(@":flag_(\w{2}):", RegexOptions.Compiled);
        private readonly CountryOptions _options;
        private readonly ILogger<CountryService> _logger;
        private List<CountryCode> _countryCodes;

        public CountryService(IOptions<CountryOptions> options, IPathProvider pathProvider, ILogger<CountryService> logger)
        {
            // All three configured paths are taken relative to pathProvider.DravezaConfiguration.
            _options = new CountryOptions()
            {
                CountryCodes = Path.Combine(pathProvider.DravezaConfiguration, options.Value.CountryCodes),
                ExcelFileName = Path.Combine(pathProvider.DravezaConfiguration, options.Value.ExcelFileName),
                FlagsFolder = Path.Combine(pathProvider.DravezaConfiguration, options.Value.FlagsFolder)
            };

            var file = new FileInfo(_options.ExcelFileName);

            // The workbook is opened here, so an unreadable Excel file stops the service from
            // being built.
            _workBook = new XLWorkbook(file.FullName);
            _logger = logger;
            // If loading fails, _countryCodes stays null. GetCountryModel then lands in its catch
            // and returns null for every code.
            GetCountryCodes();
        }

        /// <summary>
        /// Errors are logged and never rethrown.
        /// </summary>
        private void GetCountryCodes()
        {
            try
            {
                var json = File.ReadAllText(_options.CountryCodes);
                _countryCodes = JsonConvert.DeserializeObject<List<CountryCode>>(json);
            }
            catch (FileNotFoundException ex)
            {
                _logger.LogError($"File not found: {ex.Message}");
            }
            catch (JsonException ex)
            {
                _logger.LogError($"Error deserializing JSON: {ex.Message}");
            }
            catch (Exception ex)
            {
                _logger.LogError($"An error occurred: {ex.Message}");
            }
        }

        public List<string> GetSupportedCountries()
        {
            // Column 2 of the first sheet holds flag emojis, and blank cells are skipped. One
            // unrecognised flag throws and fails the whole list.
            var countriesCode = _workBook.Worksheets.First().Column(2).CellsUsed().Select(c => c.Value.ToString())
                                .Where(c => !string.IsNullOrWhiteSpace(c)).Select(ConvertEmojiFlagToCountryCode);
            return countriesCode.ToList();
        }

        /// <summary>
        /// Maps a flag emoji to its shortcode and then to the upper-case code, e.g. 🇫🇷 →
        /// ":flag_fr:" → "FR". Anything else throws ArgumentException.
        /// </summary>
        public static string ConvertEmojiFlagToCountryCode(string flagEmoji)
        {
            var flagShortcode = EmojiOne.EmojiOne.ToShort(flagEmoji);
            var match = FlagRegex.Match(flagShortcode);
            if (match.Success && match.Groups.Count > 1)
            {
                return match.Groups[1].Value.ToUpper();
            }
            else
            {
                throw new ArgumentException($"Invalid flag shortcode: {flagShortcode}");
            }
        }
        public void DownloadFlag(string countryCode)
        {
            // When FlagsFolder is rooted, Path.Combine drops BaseDirectory. This FileInfo only
            // supplies the target directory.
            var file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(_options.FlagsFolder, countryCode + ".png")));

            using var httpClient = new HttpClient();
            try
            {
                // The code is lower-cased for the URL only. The saved file keeps the caller's
                // casing, which is the name GetCountryModel looks for.
                var url = $"https://flagcdn.com/w80/{countryCode.ToLower()}.png";
                var filePath = Path.Combine(Path.GetDirectoryName(file.FullName), $"{countryCode}.png");

                // Blocks the calling thread until the download completes.
                var response = httpClient.GetAsync(url).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();

                var imageBytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();

                // Overwrites any existing file of the same name.
                File.WriteAllBytes(filePath, imageBytes);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so callers must re-check whether the file exists.
                _logger.LogError(ex, $"Error downloading flag for {countryCode}");
            }

        }

        public CountryModel GetCountryModel(string countryCode)
        {
            try
            {
                var file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(_options.FlagsFolder, countryCode + ".png")));

                if (!file.Exists)
                {
                    _logger.LogInformation($"Flag for {countryCode} not found. Downloading...");
                    DownloadFlag(countryCode);
                    // FileInfo caches Exists. Without Refresh, a freshly downloaded flag would
                    // still read as missing and Flags would be empty.
                    file.Refresh();
                }

                // Exact, case-sensitive match on Code.
                var countryModel = _countryCodes.FirstOrDefault(x => x.Code == countryCode);

                if (countryModel == null)
                {
                    return null;
                }

                // A missing flag gives an empty Flags value. A missing name falls back to the
                // code, and a missing dial code to "0".
                var result = new CountryModel()
                {
                    Flags = file.Exists ? ConvertToBase64(file.FullName) : string.Empty,
                    Code = countryCode,
                    Name = countryModel.Name ?? countryCode,
                    PhoneCode = countryModel.DialCode ?? "0"
                };

                return result;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting country model for {countryCode}");
                return null;
            }
        }

        /// <summary>
        /// Returns bare base64 with no data-URI prefix, or an empty string when the file is absent.
        /// </summary>
        public static string ConvertToBase64(string filePath)
        {
            var file = new FileInfo(filePath);
            if (!file.Exists)
            {
                return string.Empty;
            }
            return Convert.ToBase64String(File.ReadAllBytes(file.FullName));
        }
    }
}
