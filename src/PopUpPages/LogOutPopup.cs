/*
 * Asks the user to confirm logging out. The close and No buttons only dismiss the popup. Yes
 * dismisses it, clears the login, timer, menu and server state held on App and Radius360XGlobal,
 * sends "ClearShell", shows a short toast and replaces the main page with a new Login page.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Firebase.Storage;
using BelraTro.Helpers;
using BelraTro.Views;
using System.Diagnostics;

namespace BelraTro.PopUpPages;
public partial class LogOutPopup : Popup
{
	public LogOutPopup()
	{
		InitializeComponent();
	}

	void Close_Clicked(System.Object sender, System.EventArgs e)
	{
        Close();
    }

    private void noButton_Clicked(object sender, EventArgs e)
    {
        Close();
    }
    private void ResetToInitialValue()
    {
        var lastFlyOut = Microsoft.Maui.Controls.Internals.PageExtensions.AncestorToRoot(Application.Current.MainPage);

        // Clears the app-wide session state so the next login starts from the default app, loading
        // flags and server.
        App.SelectedApp = default(AppType);
        Radius360XGlobal.IsLoggedIn = false;
        App.ResetTimer();
        App.DisposeTimer();

        Radius360XGlobal.IsMenuItemChanged = true;
        Radius360XGlobal.IsLoading = true;

        Radius360XGlobal.IsDataSaveAlert = false;
        Radius360XGlobal.IsUpdateStart = false;

        Radius360XGlobal.ShouldUpdateAgain = false;

        App.SeletedFlyoutPage = null;

        App.ProductImagesSynced = true;
        Radius360XGlobal.ResetToDefaultServer();
        Process.GetCurrentProcess().Refresh();
        Process.GetCurrentProcess().Close();
        Process.GetCurrentProcess().Dispose();

        // Sends "ClearShell" before unregistering, so that current listeners still receive it.
        WeakReferenceMessenger.Default.Send("ClearShell");
        WeakReferenceMessenger.Default.Unregister<string>("ClearShell");
        WeakReferenceMessenger.Default.Unregister<ShellContentData>(this);
    }
    private void yesButton_Clicked(object sender, EventArgs e)
    {
        Close();
        ResetToInitialValue();
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The toast is queued on the dispatcher rather than awaited, so the switch to the
            // Login page below does not wait for it.
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                await CommunityToolkit.Maui.Alerts.Toast.Make("Log-out successfully.", ToastDuration.Short, 10).Show();
            });
        });
        Application.Current.MainPage = new Login();
    }
}
