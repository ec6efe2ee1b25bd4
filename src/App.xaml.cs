using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using OMSIHolidayGenerator.Services;
using OMSIHolidayGenerator.View;
using OMSIHolidayGenerator.ViewModels;
using System;

namespace OMSIHolidayGenerator;

public partial class App : Application
{
    /// <summary>
    /// One DialogService for the whole app, so the page registers itself on the instance the view
    /// model shows its dialogs through.
    /// </summary>
    public IServiceProvider Container { get; } = new ServiceCollection()
        .AddSingleton<DialogService>()
        .AddTransient<GenerateViewModel>()
        .BuildServiceProvider();

    public App()
    {
        InitializeComponent();
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        new MainWindow().Activate();
    }
}
