/*
 * Handles gestures for a page with a Backdrop element. The more button calls ShiftBackdropAsync
 * with true, while a tap or a vertical pan calls it with false. Each call's task is discarded
 * rather than awaited, so the handlers return immediately.
 */
using Microsoft.Maui.Controls;
using System;
using Newtonsoft.Json;
using System.Net.Http;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Handlers;
using static System.Net.Mime.MediaTypeNames;
using Firebase.Storage;
using BelraTro.CustomControls;
using BelraTro.Helpers;
using BelraTro.Interfaces;
using BelraTro.Models;
using BelraTro.Services;
using BelraTro.ViewModels;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls.Shapes;
using BelraTro.Models;
namespace BelraTro;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TopSellingView : MasterContentPage
{
    /// <summary>
    /// Read once, when the page is constructed. Falls back to "0" if the preference was never set.
    /// </summary>
    string ReportsId = Preferences.Get("ActiveActivityID", "0");
    public TopSellingView()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    private void moreBtn_Clicked(object sender, EventArgs e)
    {
        _ = ShiftBackdropAsync(true);
    }
    void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        _ = ShiftBackdropAsync(false);
    }
    void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        var TotalY = e.TotalY;
        // A downward pan of more than 100 or any upward pan triggers the same action. For example,
        // a TotalY of 150 or -10 triggers it, while 60 does nothing. PanUpdated fires on every
        // update, so one drag can trigger it repeatedly.
        if (TotalY > 100)
        {
            _ = ShiftBackdropAsync(false);
            // This runs right after the unawaited call starts, so the offset of 325 is applied
            // without waiting for ShiftBackdropAsync to finish.
            Backdrop.TranslationY = 325;
        }
        else if (TotalY < 0)
        {
            _ = ShiftBackdropAsync(false);
            Backdrop.TranslationY = 325;
        }
    }
}
