/*
 * Backs the holiday page: it loads countries once, reloads holidays when the country or year range
 * changes, and exports the holidays filtered by county. Changes start fetches without awaiting
 * them, and the _newestFetch counter lets only the latest fetch fill Holidays and Counties or show
 * its error. Export becomes possible once holidays are listed, and it asks for a folder before
 * writing files.
 */
using AsyncAwaitBestPractices;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using OMSIHolidayGenerator.Helpers;
using OMSIHolidayGenerator.Model;
using OMSIHolidayGenerator.Services;
using OMSIHolidayGenerator.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT.Interop;

namespace OMSIHolidayGenerator.ViewModels;

public class GenerateViewModel : BindableBase
{
    private readonly DialogService _dialogService;

    private Country _selectedCountry;
    private DateTimeOffset? _startYear;
    private DateTimeOffset? _endYear;
    private Visibility _countiesExist;
    private string? _selectedCounty;
    private int _newestFetch;

    public Country SelectedCountry
    {
        get => _selectedCountry;
        set
        {
            SetProperty(ref _selectedCountry, value);
            // Fire-and-forget: the setter cannot await; a fetch that a later change overtakes drops
            // its result.
            FetchHolidays().SafeFireAndForget();
        }
    }

    public DateTimeOffset? StartYear
    {
        get => _startYear;
        set
        {
            // Keeps start no later than end by swapping. With end 2022 and a new start of 2025,
            // start becomes 2022, and EndYear is set to 2025 through its setter, which also
            // fetches.
            if (value != null && _endYear != null && _endYear < value)
            {
                SetProperty(ref _startYear, _endYear);
                EndYear = value;
            }
            else
            {
                SetProperty(ref _startYear, value);
            }
            // Every change reloads holidays, so one swap fires several fetches; only the newest
            // one's result is listed.
            FetchHolidays().SafeFireAndForget();
        }
    }

    public DateTimeOffset? EndYear
    {
        get => _endYear;
        set
        {
            // Mirrors the StartYear swap. With start 2025 and a new end of 2022, end becomes 2025
            // and StartYear becomes 2022.
            if (value != null && _startYear != null && _startYear > value)
            {
                SetProperty(ref _endYear, _startYear);
                StartYear = value;
            }
            else
            {
                SetProperty(ref _endYear, value);
            }
            FetchHolidays().SafeFireAndForget();
        }
    }

    public Visibility CountiesExist
    {
        get => _countiesExist;
        set => SetProperty(ref _countiesExist, value);
    }

    public string? SelectedCounty
    {
        get => _selectedCounty;
        set => SetProperty(ref _selectedCounty, value);
    }

    public ICommand ExportHolidaysCommand { get; }

    public ObservableCollection<Country> Countries { get; } = [];
    /// <summary>
    /// FetchHolidays puts these two entries back at the front after each clear.
    /// </summary>
    public ObservableCollection<string?> Counties { get; } = ["All", "Other"];
    public ObservableCollection<Holiday> Holidays { get; } = [];

    public GenerateViewModel(DialogService dialogService)
    {
        _dialogService = dialogService;
        ExportHolidaysCommand = new RelayCommand(ExportHolidays, CanExportHolidays);
    }

    /// <summary>
    /// Must be awaited after construction to fill Countries. On failure it shows the fetch error
    /// dialog and leaves the list empty.
    /// </summary>
    public async Task InitializeAsync()
    {
        await FetchCountries();
    }

    private async Task FetchCountries()
    {
        Countries.Clear();
        List<Country> countries;
        try
        {
            countries = await APIHelper.FetchCountriesAsync();
        }
        catch (Exception ex)
        {
            await _dialogService.ShowGeneratePageFetchErrorDialogAsync(ex);
            return;
        }

        foreach (var country in countries)
        {
            Countries.Add(country);
        }
    }

    private async Task FetchHolidays()
    {
        // Takes the newest fetch number before any await, so later changes can mark this fetch as
        // stale.
        int fetch = ++_newestFetch;
        // The lists are reset even when inputs are missing, so a missing year or country leaves
        // them empty.
        Holidays.Clear();
        Counties.Clear();
        Counties.Add("All");
        Counties.Add("Other");
        SelectedCounty = "All";
        if (_startYear == null || _endYear == null || SelectedCountry == null)
        {
            return;
        }
        List<Holiday> holidays;
        try
        {
            // Errors from a stale fetch fail the when filter, so they go on to SafeFireAndForget
            // instead of showing a dialog.
            holidays = await APIHelper.FetchHolidaysAsync(_startYear.Value.Year, _endYear.Value.Year, SelectedCountry.CountryCode);
        }
        catch (Exception ex) when (fetch == _newestFetch)
        {
            ((RelayCommand)ExportHolidaysCommand).RaiseCanExecuteChanged();
            await _dialogService.ShowGeneratePageFetchErrorDialogAsync(ex);
            return;
        }
        // A fetch that ends after a newer one has started drops its result, so the two lists are
        // never mixed.
        if (fetch != _newestFetch)
        {
            return;
        }

        foreach (var holiday in holidays)
        {
            Holidays.Add(holiday);
            if (holiday.Counties != null)
            {
                foreach (var county in holiday.Counties)
                {
                    // Each county is added once, after All and Other, in the order it is first
                    // seen.
                    if (!Counties.Contains(county))
                    {
                        Counties.Add(county);
                    }
                }
            }
        }
        // More than two entries means at least one real county was found, so the county picker is
        // shown.
        CountiesExist = Counties.Count > 2 ? Visibility.Visible : Visibility.Collapsed;
        ((RelayCommand)ExportHolidaysCommand).RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Bound controls see a change here only after RaiseCanExecuteChanged, which is raised after a
    /// fetch.
    /// </summary>
    private bool CanExportHolidays()
    {
        return Holidays.Count > 0;
    }

    private async void ExportHolidays()
    {
        List<Holiday> holidaysToSave = [];
        foreach (Holiday holiday in Holidays)
        {
            // Global holidays are always kept, and every holiday is kept when no county or All is
            // selected. Otherwise a holiday needs the selected county in its Counties, so choosing
            // Other keeps only global holidays unless one lists Other.
            if (holiday.IsGlobal || _selectedCounty == null || _selectedCounty == "All")
            {
                holidaysToSave.Add(holiday);
            }
            else if (holiday.Counties?.Contains(_selectedCounty) == true)
            {
                holidaysToSave.Add(holiday);
            }

        }

        var folderPicker = new FolderPicker
        {
            SuggestedStartLocation = PickerLocationId.DocumentsLibrary,
            FileTypeFilter = { "*" }
        };

        // In a desktop app the picker needs the main window's native handle before it can open.
        var windowHandle = WindowNative.GetWindowHandle(MainWindow.Instance);
        InitializeWithWindow.Initialize(folderPicker, windowHandle);

        StorageFolder folder = await folderPicker.PickSingleFolderAsync();
        // A dismissed picker returns null, and both that case and a path that no longer exists end
        // in the cancel dialog.
        if (folder == null || !Path.Exists(folder.Path))
        {
            await _dialogService.ShowGeneratePageDialogAsync("Export Cancelled", "No valid folder was selected for export.");
            return;
        }

        await ExportHelper.ExportAsync(folder.Path, holidaysToSave);
        await _dialogService.ShowGeneratePageDialogAsync("Export Successful", "Holidays have been successfully exported.");
    }
}
