using System;
using System.IO;
using System.Text.Json;

namespace draveza.toolkit
{
    public static class GlobalInformations
    {
        /// <summary>
        /// Returns null instead of throwing when the file is missing, unreadable or not valid JSON.
        /// Callers must check for null.
        /// </summary>
        public static GlobalInformationData Get(string globalPath)
        {
            try
            {
                var content = File.ReadAllText(globalPath);
                return JsonSerializer.Deserialize<GlobalInformationData>(content);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class GlobalInformationData
    {
        public string MachineName { get; set; }
        public string Version { get; set; }
        public string MachineType { get; set; }
        public string MachineModel { get; set; }
        public string Operator { get; set; }

        public LocalizationData Localization { get; set; }
    }

    public class LocalizationData
    {
        public string Language { get; set; }
        public string PhonePrefix { get; set; }
        public CurrencyData Currency { get; set; }
    }

    public class CurrencyData
    {
        public string Id { get; set; }
        public bool BeforeAmount { get; set; }
        public string Symbol { get; set; }
        public string SymbolAlternative { get; set; }
    }
}
