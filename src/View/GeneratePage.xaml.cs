using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using OMSIHolidayGenerator.Services;
using OMSIHolidayGenerator.ViewModels;
using System;
using System.Threading.Tasks;

namespace OMSIHolidayGenerator.View;

/// <summary>
/// Main page for user input
/// </summary>
public sealed partial class GeneratePage : Page
{
    /// <summary>
    /// ViewModel context for data binding
    /// </summary>
    public GenerateViewModel ViewModel { get; } = (Application.Current as App).Container.GetService<GenerateViewModel>();

    /// <summary>
    /// Initialize the page and signal ready on load
    /// </summary>
    public GeneratePage()
    {
        InitializeComponent();
        (Application.Current as App).Container.GetService<DialogService>().Initialize(this);
        Loaded += OnLoaded;
    }

    /// <summary>
    /// Page callback on load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Initialization waits for Loaded because a dialog raised by a failed lookup needs
        // Content.XamlRoot, which is only set once the page is in the visual tree.
        await ViewModel.InitializeAsync();
    }

    /// <summary>
    /// Display a basic content dialog using the logic in this
    /// page object rather than needing a reference to a page
    /// instance from the dialog object
    /// </summary>
    /// <param name="title">Dialog title</param>
    /// <param name="message">Dialog message</param>
    /// <returns>Result of dialog display</returns>
    public async Task<ContentDialogResult> ShowDialogAsync(string title, string message)
    {
        // XamlRoot must be set on a ContentDialog in WinUI 3, otherwise ShowAsync throws; the
        // style key must exist in the application resources or Style is left null.
        ContentDialog dialog = new()
        {
            XamlRoot = Content.XamlRoot,
            Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style,
            Title = title,
            PrimaryButtonText = "OK",
            DefaultButton = ContentDialogButton.Primary,
            Content = message
        };

        // ShowAsync throws if another ContentDialog is already open on the same XamlRoot, so only
        // one dialog may be shown at a time.
        return await dialog.ShowAsync();
    }

    /// <summary>
    /// Display a content dialog for when something goes wrong
    /// </summary>
    /// <param name="ex">Exception to help users fix problems on their own if they can</param>
    /// <returns>Result of dialog display</returns>
    public async Task<ContentDialogResult> ShowFetchErrorDialogAsync(Exception ex)
    {
        ContentDialog dialog = new()
        {
            XamlRoot = Content.XamlRoot,
            Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style,
            Title = "Error",
            PrimaryButtonText = "OK",
            DefaultButton = ContentDialogButton.Primary,
        };

        // Content is built as a panel so the message, the connectivity hint and the collapsed
        // stack trace stack vertically in one dialog.
        StackPanel panel = new();
        panel.Children.Add(new TextBlock()
        {
            Text = ex.Message,
            TextWrapping = TextWrapping.WrapWholeWords,
            Margin = new(0, 0, 0, 10),
            FontSize = 14,
        });

        panel.Children.Add(new TextBlock()
        {
            Text = "Could it be that you're not connected to the internet, or perhaps an antivirus program or firewall is preventing the app from accessing it?",
            TextWrapping = TextWrapping.WrapWholeWords,
            FontWeight = Microsoft.UI.Text.FontWeights.SemiLight,
            Margin = new(0, 0, 0, 10),
            FontSize = 12,
        });

        panel.Children.Add(new Expander()
        {
            Header = "Stack Trace",
            Content = new TextBlock()
            {
                Text = ex.StackTrace,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                TextWrapping = TextWrapping.WrapWholeWords,
                Margin = new(0, 0, 0, 10),
                FontSize = 14,
            },
            IsExpanded = false
        });

        dialog.Content = panel;

        return await dialog.ShowAsync();
    }
}
