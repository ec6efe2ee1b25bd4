/*
 * Passes dialog requests from view models to the GeneratePage set through Initialize. Until a page
 * is set, both methods show nothing and return ContentDialogResult.None, the same value a
 * dismissed dialog can give.
 */
using Microsoft.UI.Xaml.Controls;
using OMSIHolidayGenerator.View;
using System;
using System.Threading.Tasks;

namespace OMSIHolidayGenerator.Services;

public class DialogService
{
    private GeneratePage? _generatePage;

    public void Initialize(GeneratePage generatePage)
    {
        _generatePage = generatePage;
    }

    public async Task<ContentDialogResult> ShowGeneratePageDialogAsync(string title, string message)
    {
        if(_generatePage is not null)
        {
            return await _generatePage.ShowDialogAsync(title, message);
        }
        return ContentDialogResult.None;
    }

    public async Task<ContentDialogResult> ShowGeneratePageFetchErrorDialogAsync(Exception ex)
    {
        if (_generatePage is not null)
        {
            return await _generatePage.ShowFetchErrorDialogAsync(ex);
        }
        return ContentDialogResult.None;
    }
}
