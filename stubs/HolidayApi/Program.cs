// Stand-in for the public holiday web service that APIHelper calls, which these machines cannot
// reach. It answers the service's two routes, computing each answer with the PublicHoliday package.
using System.Globalization;
using PublicHoliday;

var app = WebApplication.CreateBuilder(args).Build();

app.MapGet("/api/v3/AvailableCountries", () =>
    from code in Enum.GetNames<PublicHolidayCountryCode>()
    let name = EnglishName(code)
    where name != null
    select new { countryCode = code.ToUpperInvariant(), name });

app.MapGet("/api/v3/PublicHolidays/{year}/{countryCode}", (int year, string countryCode) =>
{
    var errors = new Dictionary<string, string[]>();
    if (year < 1975 || year > 2075)
    {
        errors["year"] = ["The year must be between 1975 and 2075."];
    }
    if (!Enum.TryParse<PublicHolidayCountryCode>(countryCode, true, out var code))
    {
        errors["countryCode"] = [$"The country code {countryCode} is not supported."];
    }
    if (errors.Count > 0)
    {
        return Results.Json(new { status = 400, title = "One or more validation errors occurred.", errors }, statusCode: 400);
    }

    // A country whose calendar can be set to one of its regions is computed once per region: a
    // holiday missing from some regions' calendars is regional, and lists the regions it is kept in.
    var regionProperty = PublicHolidayFactory.GetPublicHolidayForCountry(code).GetType().GetProperties()
        .FirstOrDefault(property => property.PropertyType.IsEnum && property.CanWrite);
    var regions = regionProperty == null ? [null] : Enum.GetValues(regionProperty.PropertyType).Cast<object?>()
        .Where(region => region?.ToString() is not ("ALL" or "All" or "OnlyOfficial")).ToList();
    var found = new Dictionary<(DateTime, string), (Holiday Holiday, List<string> Regions)>();
    foreach (var region in regions)
    {
        var calendar = PublicHolidayFactory.GetPublicHolidayForCountry(code);
        regionProperty?.SetValue(calendar, region);
        foreach (var holiday in calendar.PublicHolidaysInformation(year))
        {
            if (!found.TryGetValue((holiday.HolidayDate, holiday.HolidayKey), out var entry))
            {
                found[(holiday.HolidayDate, holiday.HolidayKey)] = entry = (holiday, []);
            }
            entry.Regions.Add($"{countryCode.ToUpperInvariant()}-{region}");
        }
    }

    return Results.Json(found.Values.OrderBy(entry => entry.Holiday.HolidayDate).Select(entry => new
    {
        date = entry.Holiday.HolidayDate.ToString("yyyy-MM-dd"),
        localName = entry.Holiday.Name,
        name = entry.Holiday.EnglishName,
        countryCode = countryCode.ToUpperInvariant(),
        global = entry.Regions.Count == regions.Count,
        counties = entry.Regions.Count == regions.Count ? null : entry.Regions,
    }));
});

app.Run();

// The English name of a country code, or null for a code that names no country.
static string? EnglishName(string code)
{
    try
    {
        return new RegionInfo(code).EnglishName;
    }
    catch (ArgumentException)
    {
        return null;
    }
}
