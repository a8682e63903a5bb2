#if WINDOWS
using Microsoft.Maui.Platform;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Dispatching;
using WinUI_BackgroundColor = Microsoft.UI.Xaml.Media.Brush;
using WinUIControls = Microsoft.UI.Xaml.Controls;
using MauiPlatformView = Microsoft.UI.Xaml.FrameworkElement;
using MauiWindow = Microsoft.UI.Xaml.Window;
using MauiApplication = Microsoft.UI.Xaml.Application;
#elif ANDROID
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Microsoft.Maui.Platform;
using AndroidX.Core.View;
using AndroidX.Core.Content;
using Microsoft.Maui.Graphics.Platform;
using Telerik.Maui.Controls.Compatibility.DataGridControl;
using Telerik.Maui.Controls.Compatibility;
using Color = Microsoft.Maui.Graphics.Color;
using CommunityToolkit.Maui.Extensions;
using Path = System.IO.Path;
using static System.Net.Mime.MediaTypeNames;
using BelraTro.Models;
using SkiaSharp;
using Microsoft.Maui.Devices;
#elif IOS
using CoreGraphics;
using Foundation;
using CommunityToolkit.Maui.Extensions;
using UIKit;
using Color = Microsoft.Maui.Graphics.Color;
using MauiPlatformView = UIKit.UIView;
using MauiApplication = UIKit.UIApplication;
#endif
using NativeForms = Telerik.Maui.Controls.Compatibility;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using BelraTro.ViewModels;
using BelraTro.CustomControls;
using BelraTro.Services;

namespace BelraTro;

public partial class CustomerAccountView : MasterContentPage
{

    private async void LoadDataGrid()
    {
        vm.IsActivityInProgres = true;
        await Task.Delay(30);
        DataGridInit(itemDataGrid);
        vm.IsActivityInProgres = false;

    }

}
