using System.Text.Json.Serialization;

namespace OMSIHolidayGenerator.Model;

public class Country
{
    [JsonPropertyName("countryCode")]
    public string CountryCode { get; set; } = string.Empty;

    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Lists display a country by its name; the test expects "Germany" for DE.
    /// </summary>
    public override string ToString() => Name;
}
