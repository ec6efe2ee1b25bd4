/*
 * Fetches the list of available countries, and one country's public holidays over a range of
 * years, as JSON from a web API and deserializes each response into model lists. Both methods
 * build their URIs from the shared base address. Both throw an Exception when a request fails or a
 * body deserializes to null, so callers must catch. A holiday fetch sends one request per year and
 * joins the results in year order.
 */
using OMSIHolidayGenerator.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace OMSIHolidayGenerator.Helpers;

public static class APIHelper
{
    // The environment variable HOLIDAY_API, a base address ending in /api/v3/, points these calls
    // at another server.
    private static readonly string baseUri = Environment.GetEnvironmentVariable("HOLIDAY_API") ?? "https://date.nager.at/api/v3/";
    /// <summary>
    /// Holiday URIs add the year and country code to this prefix, giving
    /// PublicHolidays/{year}/{countryCode}.
    /// </summary>
    private static readonly string countriesUri = baseUri + "AvailableCountries";
    private static readonly string holidaysUri = baseUri + "PublicHolidays/";

    public static async Task<List<Country>> FetchCountriesAsync()
    {
        // A new client per call, disposed with its response when the call ends.
        using var httpClient = new HttpClient();
        using var response = await httpClient.GetAsync(countriesUri);
        if (response.IsSuccessStatusCode)
        {
            var countriesContent = await response.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<List<Country>>(countriesContent)
                ?? throw new Exception("Could not deserialize holidays.");
        }
        else
        {
            throw new Exception($"Could not fetch holidays: Status code {response.StatusCode}.");
        }
    }

    public static async Task<List<Holiday>> FetchHolidaysAsync(int startYear, int endYear, string countryCode)
    {
        var holidays = new List<Holiday>();

        using var httpClient = new HttpClient();

        // Both bounds are inclusive: startYear 2023 and endYear 2025 send three requests. If
        // startYear is greater than endYear, the loop never runs and an empty list comes back.
        for (int year = startYear; year <= endYear; year++)
        {
            var uri = $"{holidaysUri}{year}/{countryCode}";
            var response = await httpClient.GetAsync(uri);

            if (response.IsSuccessStatusCode)
            {
                var yearContent = await response.Content.ReadAsStringAsync();
                var yearHolidays = JsonSerializer.Deserialize<List<Holiday>>(yearContent)
                    ?? throw new Exception("Could not deserialize holidays.");
                holidays.AddRange(yearHolidays);
            }
            else
            {
                // A failed status is read as a JSON error body, and any failing year ends the
                // whole fetch, dropping the holidays already gathered for earlier years.
                var error = await response.Content.ReadFromJsonAsync<ErrorResponse>();
                if (error != null)
                {
                    // Flattens every message list in the error dictionary into one string
                    // separated by semicolons.
                    string errorString = string.Join("; ", error.Errors.SelectMany(kvp => kvp.Value));
                    throw new Exception($"Could not fetch holidays ({error.Status}): {error.Title} Errors: {errorString}.");
                }
                else
                {
                    throw new Exception($"Could not fetch holidays ({response.StatusCode}).");
                }
            }
        }
        return holidays;
    }
}
