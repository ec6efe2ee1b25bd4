using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace OMSIHolidayGenerator.Model;

public class Holiday
{
    [JsonPropertyName("date")]
    public DateTime Date { get; set; }

    [JsonPropertyName("localName")]
    public string LocalName { get; set; } = string.Empty;

    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("global")]
    public bool IsGlobal { get; set; }

    /// <summary>
    /// The regions a holiday is kept in; null for a nationwide one.
    /// </summary>
    [JsonPropertyName("counties")]
    public List<string>? Counties { get; set; }

    public override string ToString() => $"{Date:yyyy-MM-dd}  {Name}";
}
