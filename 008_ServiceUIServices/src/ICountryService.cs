using ServiceUI.Models.Order;

using System.Collections.Generic;

namespace ServiceUI.Services
{
    /// <summary>
    /// Gives the supported country codes and the model for one of them.
    /// </summary>
    public interface ICountryService
    {
        List<string> GetSupportedCountries();

        CountryModel GetCountryModel(string countryCode);
    }
}
