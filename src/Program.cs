using OMSIHolidayGenerator;
using Uno.UI.Hosting;

// Builds the Uno host on X11, so the app runs in an X11 display.
UnoPlatformHostBuilder.Create().App(() => new App()).UseX11().Build().Run();
