using Newtonsoft.Json.Serialization;

namespace draveza.toolkit.extensions;

public static class StringCaseConversion
{
    /// <summary>
    /// Builds a new resolver on each call and passes null through. For example, "PortName" becomes
    /// "port_name".
    /// </summary>
    public static string ToSnakeCase(this string str)
    {
        return str == null ? null : new DefaultContractResolver
        {
            NamingStrategy = new SnakeCaseNamingStrategy()
        }.GetResolvedPropertyName(str);
    }
    
    /// <summary>
    /// For example, "PortName" becomes "portName".
    /// </summary>
    public static string ToCamelCase(this string str)
    {
        return str == null ? null : new DefaultContractResolver
        {
            NamingStrategy = new CamelCaseNamingStrategy()
        }.GetResolvedPropertyName(str);
    }   
    
    public static string ToTitleCase(this string str)
    {
        // Only the first character is upper-cased, using the invariant culture. For example,
        // "portName" gives "PortName".
        return string.IsNullOrEmpty(str) ? str : $"{char.ToUpperInvariant(str[0])}{str[1..]}";
    }
}
