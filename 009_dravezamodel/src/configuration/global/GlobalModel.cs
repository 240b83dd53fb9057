using System;

namespace draveza.model.configuration.global
{
    /// <summary>
    /// Class wrapping infomation on the deployment on which TPE is running.
    /// </summary>
    public class GlobalModel : DravezaConfigurationModelBase
    {
        public string MachineName { get; set; }
        public string MachineType { get; set; }
        public string MachineModel { get; set; }
        public string Version { get; set; }
        public string Operator { get; set; }
        /// <summary>
        /// Localization has no initializer and stays null until it is loaded.
        /// </summary>
        public LocalizationModel Localization { get; set; }
    }

    public class LocalizationModel
    {
        public string Language { get; set; }

        /// <summary>
        /// Kept as a string, so a leading plus sign or zeros survive.
        /// </summary>
        public string PhonePrefix { get; set; }
        public CurrencyModel Currency { get; set; }
    }

    public class CurrencyModel
    {
        /// <summary>
        /// True places the symbol first, as "$5"; false gives "5 $".
        /// </summary>
        public bool BeforeAmount { get; set; }
        public string Symbol { get; set; }
        public string SymbolAlternative { get; set; }
    }


}
