/*
 * A popup that lists extra menu features from a hamburger-menu view model, sizes itself by device
 * idiom and orientation, and hands the user's choice back to whoever opened it. The constructor
 * binds the view model, listens for display changes and queues the sizing step on the dispatcher.
 * Picking a list item navigates Shell to that item's route. Tapping a role closes the popup with
 * that role as its result. Tapping the more-app area swaps the active app with the alternate app
 * held in the view model, rebuilds menus and routes, and for RM or LOADER opens a start page.
 */
using System.Collections.Specialized;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Devices;
using BelraTro.Models;
using Telerik.Maui.Controls.Compatibility.DataControls;
using Telerik.Maui.Controls.Compatibility.DataControls.ListView;

namespace BelraTro.PopUpPages;
public partial class DrawerMoreFeatures : Popup
{
    /// <summary>
    /// The same view model is the binding context, and the handlers read and write its SpanCount,
    /// MoreApp and MoreAppName.
    /// </summary>
    ViewModels.HamburgerMenuViewModel vm;
    #region Initialize Component
    public DrawerMoreFeatures(ViewModels.HamburgerMenuViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
        // This runs before the queued sizing step, so the phone-landscape branch's SpanCount of 4
        // replaces whatever this call set.
        vm.SetSpanCount();
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        // Sizing is queued to run on the UI thread after the constructor has finished, rather than
        // inline.
        Application.Current.Dispatcher.Dispatch(() =>
        {
            DrawerMoreFeaturePopupSize();
        });
    }

    /// <summary>
    /// Sets width, size and alignment for each idiom and orientation pair. Any other idiom, such as
    /// desktop, keeps its width and is only aligned to start and end. Exceptions are logged with
    /// the class and method name and are not rethrown.
    /// </summary>
    private void DrawerMoreFeaturePopupSize()
    {
        try
        {
            var currentOrientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
            var deviceType = DeviceInfo.Current.Idiom;
            Size mediumPopupSize = Radius360XGlobal.MediumPopupSize;
            if (deviceType == DeviceIdiom.Phone && currentOrientation == DisplayOrientation.Portrait)
            {
                // Phone portrait takes the shared medium width with a fixed height of 320.
                Size popupSize = new(mediumPopupSize.Width, 320);
                this.dMoreZise.WidthRequest = popupSize.Width;
                dPopUpSize.Size = popupSize;
            }
            else if (deviceType == DeviceIdiom.Phone && currentOrientation == DisplayOrientation.Landscape)
            {
                this.dMoreZise.WidthRequest = 580;
                vm.SpanCount = 4;
            }
            else if (deviceType == DeviceIdiom.Tablet && currentOrientation == DisplayOrientation.Portrait)
            {
                this.dMoreZise.WidthRequest = 490;
                this.dMoreZise.HorizontalOptions = LayoutOptions.CenterAndExpand;
                this.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Center;
                this.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.End;
            }
            else if (deviceType == DeviceIdiom.Tablet && currentOrientation == DisplayOrientation.Landscape)
            {
                // The tablet landscape width is 230 less than the medium width; for example, a
                // medium width of 800 gives a popup of 570 by 320.
                Size popupSize = new(mediumPopupSize.Width - 230, 320);
                this.dMoreZise.WidthRequest = popupSize.Width;
                dPopUpSize.Size = popupSize;
                this.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Center;
                this.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Center;
            }
            else
            {
                this.dMoreZise.HorizontalOptions = LayoutOptions.Start;
                this.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                this.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.End;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Unsubscribing first means the handler runs at most once per popup, even if more display
        // changes follow.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            // On desktop the popup stays open when the display changes; every other idiom closes
            // it with no result.
            if (DeviceInfo.Idiom != DeviceIdiom.Desktop)
            {
                if (this is not null)
                {
                    Close();
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
    #endregion
    #region On Select User Role
    void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        // The result is the tapped element's UserRole, or null when its binding context is some
        // other type.
        var flyout = (sender as VisualElement).BindingContext as Models.UserRole;
        Close(flyout);
    }
    #endregion
    /// <summary>
    /// This is an async void event handler, so exceptions are caught here because no caller can
    /// observe them.
    /// </summary>
    private async void listView_SelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        try
        {
            vm.ClosePopupOnResizes();
            RadListView listView = (RadListView)sender;
            var flyout = listView.SelectedItem as FlyoutPageItem;
            if (flyout != null)
            {
                Radius360XGlobal.IsDataSaveAlert = true;
                await Shell.Current.GoToAsync("//" + flyout.TargetType);
                // The selected page is recorded only after GoToAsync returns, so a navigation that
                // throws leaves the previous value in place.
                App.SeletedFlyoutPage = flyout.TargetType;
            }
            // On phone and tablet the Shell flyout is closed even when no item was selected.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet || DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    #region Tap Gesture on More Apps
    private void MoreAppTap_Tapped(object sender, TappedEventArgs e)
    {
        try
        {
            // Swaps the active app with the alternate app. For example, if SelectedApp is SFA and
            // MoreApp is RM, afterwards SelectedApp is RM and MoreApp is SFA. MoreAppName is
            // computed from the old SelectedApp, so it labels the app that was swapped out.
            var currentApp = vm.MoreApp;
            vm.MoreAppName = vm.GetAppTypeDetail((int)App.SelectedApp);
            vm.MoreApp = App.SelectedApp;
            App.SelectedApp = currentApp;
            Close();
            // Menus and routes are rebuilt from the new app's name after the popup has closed.
            vm.SetMenuItem(App.SelectedApp.ToString());
            vm.SetMoreItem(App.SelectedApp.ToString());
            vm.RegisterRoute();
            // SFA triggers no navigation here; RM goes to StopsView and LOADER goes to
            // TruckLoadingView.
            if (App.SelectedApp != AppType.SFA)
            {
                // This work is queued and runs after the handler returns, so the surrounding catch
                // does not cover exceptions thrown inside it.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    if (App.SelectedApp == AppType.RM)
                    {
                        var page = new ShellContentData
                        {
                            IsDefault = false,
                            TargetPage = typeof(StopsView),
                        };
                        _ = (new ShellContent
                        {
                            Route = page.TargetPage.Name.ToString(),
                            FlyoutItemIsVisible = false,
                            Title = "",
                            ContentTemplate = new DataTemplate(page.TargetPage)
                        });
                        await Shell.Current.GoToAsync("//" + nameof(StopsView));
                        App.SeletedFlyoutPage = nameof(StopsView);
                    }
                    else if (App.SelectedApp == AppType.LOADER)
                    {
                        var page = new ShellContentData
                        {
                            IsDefault = false,
                            TargetPage = typeof(TruckLoadingView),
                        };
                        _ = (new ShellContent
                        {
                            Route = page.TargetPage.Name.ToString(),
                            FlyoutItemIsVisible = false,
                            Title = "",
                            ContentTemplate = new DataTemplate(page.TargetPage)
                        });
                        await Shell.Current.GoToAsync("//" + nameof(TruckLoadingView));
                        App.SeletedFlyoutPage = nameof(TruckLoadingView);
                    }
                });
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
    #endregion
    /// <summary>
    /// Closes with the string result "OnlyClose", which lets the caller tell this case apart from a
    /// role result or a null result.
    /// </summary>
    public void CloseOnResize()
    {
        if (vm != null)
        {
            Close("OnlyClose");
        }
    }
}
