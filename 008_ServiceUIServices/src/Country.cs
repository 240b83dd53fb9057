using Newtonsoft.Json;

namespace ServiceUI.Services;

public class CountryOptions
{
    public string ExcelFileName { get; set; }
    public string FlagsFolder { get; set; }
    
    public string CountryCodes { get; set; }
}


/// <summary>
/// One dial-code entry, mapped from the JSON keys name, dial_code and code.
/// </summary>
public class CountryCode
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("dial_code")]
    public string DialCode { get; set; }

    [JsonProperty("code")]
    public string Code { get; set; }
    
}
