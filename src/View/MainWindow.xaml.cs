/*
 * Sets up the main window with a custom title bar, shows GeneratePage in its frame and sizes the
 * window to 650 by 900. It also puts itself in the static Instance, which the view model reads for
 * the folder picker's window handle.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace OMSIHolidayGenerator.View;

public sealed partial class MainWindow : Window
{
    public static MainWindow? Instance { get; private set; }

    public MainWindow()
    {
        InitializeComponent();
        ExtendsContentIntoTitleBar = true;
        SetTitleBar(AppTitleBar);

        Instance = this;
        contentFrame.Navigate(typeof(GeneratePage));

        AppWindow.Resize(new Windows.Graphics.SizeInt32(650, 900));
    }
}
