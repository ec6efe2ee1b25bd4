/*
 * Checks APIHelper against the holiday service, GenerateViewModel's loading of countries and year
 * ranges, and ExportHelper's output files. The API tests expect a range of years to arrive in date
 * order and a rejected request to surface as an Exception carrying the service's title and
 * messages. The view model test fetches the expected list through APIHelper first, then compares
 * it with what the view model shows after rapid range changes.
 */
using Microsoft.UI.Xaml;
using OMSIHolidayGenerator.Helpers;
using OMSIHolidayGenerator.Model;
using OMSIHolidayGenerator.Services;
using OMSIHolidayGenerator.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace OMSIHolidayGenerator.Tests;

// These run against the holiday service stand-in that run.sh starts and names in HOLIDAY_API.
public class APIHelperTests
{
    [Fact]
    public async Task ARangeOfYearsLoadsOneYearAfterAnother()
    {
        var holidays = await APIHelper.FetchHolidaysAsync(2023, 2025, "DE");

        // Distinct keeps first-seen order, so this also checks that the years come in ascending
        // order.
        Assert.Equal([2023, 2024, 2025], holidays.Select(holiday => holiday.Date.Year).Distinct());
        // Holiday has no Equals of its own, so the same objects are compared by reference,
        // position by position.
        Assert.Equal(holidays.OrderBy(holiday => holiday.Date), holidays);
    }

    [Fact]
    public async Task ARejectedYearGivesTheServicesTitleAndMessages()
    {
        // 2076 lies past the 2075 limit the service accepts, so the range is rejected.
        var error = await Assert.ThrowsAsync<Exception>(() => APIHelper.FetchHolidaysAsync(2075, 2076, "DE"));

        // The message has the status in parentheses, the title, then each message after "Errors:",
        // where the message's own period is followed by one more.
        Assert.Equal("Could not fetch holidays (400): One or more validation errors occurred. Errors: The year must be between 1975 and 2075..", error.Message);
    }
}

public class GenerateViewModelTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets a fresh view model.
    /// </summary>
    private readonly GenerateViewModel _viewModel = new(new DialogService());

    [Fact]
    public async Task CountriesLoad()
    {
        await _viewModel.InitializeAsync();

        Assert.Contains(_viewModel.Countries, country => country.CountryCode == "DE" && country.ToString() == "Germany");
    }

    [Fact]
    public async Task ARangeChangedBeforeTheFirstLoadEndsListsTheNewestRangeOnceWithItsRegions()
    {
        var expected = await APIHelper.FetchHolidaysAsync(2024, 2026, "DE");

        _viewModel.SelectedCountry = new Country { CountryCode = "DE", Name = "Germany" };
        _viewModel.StartYear = Year(2024);
        _viewModel.EndYear = Year(2024);
        // A start after the end swaps the two and starts further loads.
        _viewModel.StartYear = Year(2026);
        // Polls up to 100 times at 100 ms, about ten seconds, until as many holidays as expected
        // are listed; the later 500 ms wait lets any extra load land, so duplicates would show.
        for (int wait = 0; wait < 100 && _viewModel.Holidays.Count < expected.Count; wait++)
        {
            await Task.Delay(100);
        }
        await Task.Delay(500);

        Assert.Equal((2024, 2026), (_viewModel.StartYear!.Value.Year, _viewModel.EndYear!.Value.Year));
        Assert.Equal(expected.Select(holiday => holiday.ToString()), _viewModel.Holidays.Select(holiday => holiday.ToString()));
        Assert.Contains("DE-BY", _viewModel.Counties);
        Assert.Equal(Visibility.Visible, _viewModel.CountiesExist);
    }

    /// <summary>
    /// Only the year of this UTC mid-year date is read back.
    /// </summary>
    private static DateTimeOffset? Year(int year) => new DateTimeOffset(year, 6, 1, 0, 0, 0, TimeSpan.Zero);
}

public class ExportHelperTests
{
    [Fact]
    public async Task WritesLocalAndEnglishNamesIntoTwoFiles()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;

        await ExportHelper.ExportAsync(folder, [new Holiday { Date = new DateTime(2024, 12, 25), LocalName = "Weihnachtstag", Name = "Christmas" }]);

        // Each entry is a [holiday] line, the date as yyyyMMdd, the name and a blank line.
        Assert.EndsWith(".\n\n[holiday]\n20241225\nWeihnachtstag\n\n", File.ReadAllText(Path.Combine(folder, "Holidays.txt")));
        Assert.EndsWith(".\n\n[holiday]\n20241225\nChristmas\n\n", File.ReadAllText(Path.Combine(folder, "Holidays_ENG.txt")));
    }
}
