/*
 * Code-behind for a MAUI page that lists top-selling data in a Telerik data grid, with a popup of
 * buttons that slides in over a fading backdrop. The view model's IsVisibleBackdrop flag records
 * whether that popup is open: the more button toggles it, backdrop taps close it, and attaching
 * the page to a parent resets it. The flag IsGridRefreshRequired links the page lifecycle.
 * OnAppearing reloads the grid when the flag is true and then sets it to true. OnDisappearing
 * releases the data, search text and binding context only when the flag is true.
 */
using BelraTro.Helpers.Commands;
using BelraTro.ViewModels;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro;

public partial class TopSellingView : CustomControls.MasterContentPage
{
    TopSellingViewModel vm;
    double lastPanY;
    DynamicGrid dynamicGrid;

    /// <summary>
    /// Length in milliseconds of each popup and backdrop animation.
    /// </summary>
    private uint duration = 100;
    /// <summary>
    /// Resting Y offset of the open popup: 20 on Android and 60 on every other platform.
    /// </summary>
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
    public TopSellingView()
    {
        InitializeComponent();

        // Failures are logged instead of thrown, so the page still builds if the grid helper or
        // view model fails to construct.
        try
        {
            dynamicGrid = new DynamicGrid();
            BindingContext = vm = new TopSellingViewModel();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(TopSellingView), "Constructor", string.Empty);
        }
    }

    //method of override the onparentset method of page life cycle
    protected override void OnParentSet()
    {
        base.OnParentSet();

        try
        {
            if (this.Parent is not null)
            {
                // Starts each new attachment with the popup treated as closed.
                vm.IsVisibleBackdrop = false;
            }
        }
        #region Catch
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
        #endregion Catch
    }
    /// <summary>
    /// Attached in OnAppearing and detached in OnDisappearing, so any resize while the page is
    /// shown closes the view model's popup.
    /// </summary>
    private void OnSizeChanged(object? sender, EventArgs e)
    {
        try
        {
            var idiom = DeviceInfo.Current.Idiom;
            var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
            vm.ClosePopupOnResize();
        }
        #region catch
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
        #endregion
    }


    #region Method
    private void DataGridInit()
    {
        try
        {
            // Builds the grid's columns from the view model's property list.
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(TopSellingView), MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }
    #endregion Method

    #region Event

    /// <summary>
    /// An exception in an async void handler would go unobserved, so it is logged here.
    /// </summary>
    private async void moreBtn_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (!vm.IsVisibleBackdrop)
                await OpenToolbar();
            else
                await CloseToolbar();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(TopSellingView), "MoreButtons_Clicked", string.Empty);
        }
    }

    private async Task OpenToolbar()
    {
        try
        {
            // The flag is raised before the animation, so a second click during the slide-in goes
            // to CloseToolbar.
            vm.IsVisibleBackdrop = true;

            // The fade and the slide run at the same time, and both finish after the 100 ms
            // duration.
            await Task.WhenAll(
                Backdrop.FadeTo(1, duration),
                ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
            );

            // The backdrop begins taking input only once it is fully shown.
            Backdrop.InputTransparent = false;
        }
        #region catch
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(TopSellingView), "OpenToolbar", string.Empty);
        }
        #endregion
    }

    private async Task CloseToolbar()
    {
        try
        {
            // Moves the popup 120 units below the page's bottom edge. For a page height of 800, it
            // ends at Y 920.
            await Task.WhenAll(
                Backdrop.FadeTo(0, duration),
                ButtonsPopUp.TranslateTo(0, this.Height + 120, duration, Easing.CubicIn)
            );
            // The flag is cleared only after the animation, so a click during the slide-out closes
            // again instead of reopening.
            vm.IsVisibleBackdrop = false;
            Backdrop.InputTransparent = true;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(TopSellingView), "CloseToolbar", string.Empty);
        }
    }

    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            if (vm.IsVisibleBackdrop)
                await CloseToolbar();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(TopSellingView), "TapGestureRecognizer_Tapped", string.Empty);
        }
    }
    #endregion Event

    protected override void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            this.SizeChanged += OnSizeChanged;
            {
                // A tablet in portrait keeps its current more-button visibility. Idioms other than
                // tablet and phone change nothing here.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                {
                    if (DeviceDisplay.Current.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
                    {
                        vm.IsVisibleMoreBtn = false;
                    }
                }

                else if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    vm.IsVisibleTopSellingByCustomerLandscape = false;
                    vm.IsVisibleMoreBtn = true;
                }
            }

            if (vm.IsGridRefreshRequired)
            {
                // OnDisappearing may have cleared the binding context, so it is restored from the
                // retained view model before the reload.
                if (BindingContext is null)
                {
                    BindingContext = vm;
                }

                vm.SearchBarText = string.Empty;
                vm.InitMethod();
                vm.TopSellingByItems(this.itemDataGrid);
            }
            // Makes the next appearance reload the grid unless the flag is cleared before then.
            vm.IsGridRefreshRequired = true;

            // Added on every appearance. OnDisappearing clears the command collection, so the
            // command is not registered twice.
            itemDataGrid.Commands.Add(new LMTopSellingItemsCommand());
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        try
        {
            this.SizeChanged -= OnSizeChanged;
            itemDataGrid.Commands.Clear();
            if (vm.IsGridRefreshRequired)
            {
                if (vm.TopSellings is not null)
                {
                    // The collection is emptied before the reference is dropped, so the grid bound
                    // to it sees an empty list.
                    vm.TopSellings.Clear();
                    vm.TopSellings = null;
                }

                if (searchCustomerEntryDesktop is not null)
                {
                    searchCustomerEntryDesktop.SearchText = string.Empty;
                }

                if (searchItemEntryDesktop is not null)
                {
                    searchItemEntryDesktop.SearchText = string.Empty;
                }

                if (searchCustomerEntryPhone is not null)
                {
                    searchCustomerEntryPhone.SearchText = string.Empty;
                }

                if (searchItemEntryPhone is not null)
                {
                    searchItemEntryPhone.SearchText = string.Empty;
                }
                // Detaches all bindings from the view model. OnAppearing reattaches the same
                // instance.
                BindingContext = null;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
    }
}
