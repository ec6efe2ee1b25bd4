using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace OMSIHolidayGenerator.Model;

/// <summary>
/// Property names match the service's JSON error fields.
/// </summary>
public class ErrorResponse
{
    [JsonPropertyName("status")]
    public int Status { get; set; }

    [JsonPropertyName("title")]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Each rejected field with its messages.
    /// </summary>
    [JsonPropertyName("errors")]
    public Dictionary<string, List<string>> Errors { get; set; } = [];
}
