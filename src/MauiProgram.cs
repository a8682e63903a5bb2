using SQLite;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Telerik.Maui.Controls.Compatibility;
using Microsoft.Maui.Controls.Handlers.Items;
#if WINDOWS
using Microsoft.UI.Xaml.Controls;
#endif
using Microsoft.Maui.Handlers;
using CommunityToolkit.Maui;
namespace BelraTro;

[XamlCompilation(XamlCompilationOptions.Compile)]

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                // The alias, not the file name, is what XAML refers to.
                fonts.AddFont("Questrial-Regular.ttf", "QuestrialRegular");
                fonts.AddFont("materialdesignicons-webfont.ttf", "IconFontTypes");
                fonts.AddFont("icomoon.ttf", "IconFont");
               
            });
        builder.UseTelerik();
        // A second UseMauiApp call on the same builder; the toolkit registration only needs
        // UseMauiCommunityToolkit.
        builder.UseMauiApp<App>().UseMauiCommunityToolkit();

        // The secret string carries one key per platform, separated by semicolons.
        AppCenter.Start("windowsdesktop={WINDOWS_APP_SECRET};"+ "android={ANDROID_APP_SECRET};"+ "ios={IOS_APP_SECRET};"+ "macos={MACOS_APP_SECRET};",
        typeof(Analytics), typeof(Crashes)); 
        // Runs on every CollectionView once its WinUI ListView is created, so multi-select lists
        // show no checkboxes. The cast assumes a ListViewBase platform view and throws if another
        // handler type appears.
#if WINDOWS
        CollectionViewHandler.Mapper.AppendToMapping("DisableMultiselectCheckbox", (handlers, view) => {
            var listViewBase = (ListViewBase)handlers.PlatformView;
            listViewBase.IsMultiSelectCheckBoxEnabled = false;
        });
#endif
        return builder.Build();
    }
}
