/*
 * Code-behind for the new-order page that wires the item grid, a slide-down button popup and a few
 * inputs to a NewOrderViewModel that it creates and uses as its binding context. Once the page is
 * given a parent, the grid's columns are built from the view model's property list. Each time the
 * page appears, data is loaded and a load-more command and a size-changed handler are attached;
 * each time it disappears, both are removed, and when the view model asks for it the page's
 * controls are torn down and nulled. Size changes drive search-box visibility and the portrait,
 * landscape and More-button flags. The popup's open or closed state lives in vm.IsVisibleBackdrop,
 * which the More button, backdrop taps, resizes and the customer-info tap all read or reset.
 */
using BelraTro.CustomControls;
using BelraTro.PopUpPages;
using Microsoft.Maui.Controls;
using System.Reflection;
using CommunityToolkit.Maui.Views;
using Telerik.Maui.Controls;
using Microsoft.Maui.Devices;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.Common.Data;
using Telerik.Maui.Controls.Compatibility;
namespace BelraTro;

/// <summary>
/// Represents a page for creating a new order in the application.
/// </summary>
public partial class NewOrderView : MasterContentPage
{
    // Fields
    private NewOrderViewModel vm; // ViewModel for this view
    /// <summary>
    /// Animation length in milliseconds, used by FadeTo and TranslateTo for both opening and
    /// closing the popup.
    /// </summary>
    private uint duration = 100; // Duration for animations
    /// <summary>
    /// Y offset the popup slides to when opened: 20 on Android, 60 on other platforms. Closing
    /// moves it up to -300 instead.
    /// </summary>
    private double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60; // Y position for opening the popup
    /// <summary>
    /// Created in the constructor and used by DataGridInit to generate the grid's columns; set to
    /// null during page teardown.
    /// </summary>
    private DynamicGrid dynamicGrid; // Dynamic grid for data display
    private double lastPanY = 0; // Track the last Y position during panning

    /// <summary>
    /// Initializes a new instance of the <see cref="NewOrderView"/> class.
    /// </summary>
    public NewOrderView()
    {
        try
        {
            // Must run before anything touches named controls such as itemDataGrid.
            InitializeComponent();
            Radius360XGlobal.IsDataSaveAlert = false;
            dynamicGrid = new DynamicGrid();
            // The field and the binding context refer to the same view model instance.
            BindingContext = vm = new NewOrderViewModel();
            // With family automation on, only one column can be sorted at a time; otherwise the
            // grid keeps the sort mode from its markup.
            if (vm.FamilyAutomationEnabled)
            {
                itemDataGrid.UserSortMode = DataGridUserSortMode.Single;
            }
            vm.IsAllowAdvanceFilter = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_AdvanceFilter);
            vm.IsVisibleBackdrop = false;
            SyncIconVisibility = false;
            // Before the first layout, Height and Width are both -1, so this test is false at
            // construction time. OnSizeAllocated repeats it with real sizes.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet && Height > Width)
            {
                IsSearchVisible = false;
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so an early failure can leave vm or dynamicGrid
            // null for the page's later handlers.
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "NewOrderView", string.Empty);
        }
    }

    #region OnSizeAllocated

    /// <summary>
    /// Called when the size of the view is allocated.
    /// </summary>
    /// <param name="width">Width of the view.</param>
    /// <param name="height">Height of the view.</param>
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        try
        {
            // Any open view-model popup is closed on every size allocation, before search
            // visibility is recalculated.
            vm.ClosePopupOnResize();
            // On tablets, search is hidden in portrait (Height > Width) and shown otherwise. On
            // desktop it depends only on width, for example 650 hides it and 800 shows it. Phones
            // are left unchanged.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                if (Height > Width)
                {
                    IsSearchVisible = false;
                }
                else
                {
                    IsSearchVisible = true;
                }
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop)
            {
                if (width < 700)
                {
                    IsSearchVisible = false;
                }
                else
                {
                    IsSearchVisible = true;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    #endregion

    #region OnParentSet
    /// <summary>
    /// Runs only when the page gets a parent, not when it is removed. The try covers only
    /// scheduling; the dispatched lambda runs later, shows the busy flag, yields for 30 ms and then
    /// builds the columns. DataGridInit logs its own errors.
    /// </summary>
    protected override void OnParentSet()
    {
        base.OnParentSet();
        try
        {
            if (Parent != null)
            {
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    vm.IsActivityInProgres = true;
                    await Task.Delay(30);
                    DataGridInit();
                    vm.IsActivityInProgres = false;
                });
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }
    #endregion

    #region OnAppearing

    /// <summary>
    /// Called when the view appears.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            if (vm != null)
            {
                // The customer's unsent lines; OnDisappearing clears the grid's commands each time.
                vm.LoadData();
                itemDataGrid.Commands.Add(new NewOrderViewLoadMoreDataCommand());
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
        finally
        {
            // Removing the handler before adding it keeps exactly one subscription across repeated
            // appearances. Because it sits in finally, this also happens when loading throws.
            SizeChanged -= ContentPage_SizeChanged;
            SizeChanged += ContentPage_SizeChanged;
        }
    }

    #endregion

    #region OnDisappearing

    /// <summary>
    /// Called when the view disappears.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        try
        {
            // Only the first active advance-filter mode is reset, and each branch allows the
            // advance filter again, so the page returns without a filter panel open.
            if (vm.IsAdvanceFilter)
            {
                vm.IsAdvanceFilter = false;
                vm.IsAdvanceFilterOffBtn = false;
                vm.IsAllowAdvanceFilter = true;
            }
            else if (vm.IsAdvanceFilterPhoneView)
            {
                vm.IsAdvanceFilterPhoneView = false;
                vm.IsAllowAdvanceFilter = true;
            }
            else if (vm.IsAdvanceFilterAfterApply)
            {
                vm.IsAdvanceFilterAfterApply = false;
                vm.IsAdvanceFilterOffBtn = false;
                vm.IsAllowAdvanceFilter = true;
            }
            // Detaching the handler and commands here lets OnAppearing add them again without
            // duplicates.
            SizeChanged -= ContentPage_SizeChanged;
            itemDataGrid.Commands.Clear();
            // Clears the global save-alert flag only when there are order lines.
            if (Radius360XGlobal.IsDataSaveAlert && vm.SalesOrderList.Count > 0)
            {
                Radius360XGlobal.IsDataSaveAlert = false;
            }
            // The order list is emptied and dropped and the search text is cleared, so the grid
            // starts fresh on the next visit.
            if (vm.IsGridRefreshRequired)
            {
                if (vm.SalesOrderList != null)
                {
                    vm.SalesOrderList.Clear();
                    vm.SalesOrderList = null;
                }
                if (searchBar != null)
                {
                    searchBar.SearchText = string.Empty;
                }
            }
            // Full teardown runs only when the view model marks the page for disposal and
            // isSettingClicked is false. For each combo box, the handler is disconnected,
            // ItemsSource is cleared and the field is nulled. Afterwards vm is null, so a later
            // OnAppearing skips loading.
            if (vm.IsPageDispose && !isSettingClicked)
            {
                // Disconnect or Dipose Here
                dynamicGrid = null;
                vm.Dispose();
                vm = null;
                Background = null;
                Backdrop = null;
                searchBar = null;
                searchBarforTablet = null;
                GridFilterComboBox?.Handler?.DisconnectHandler();
                GridFilterComboBox.ItemsSource = null;
                GridFilterComboBox = null;
                GridFilterComboBoxMobile?.Handler?.DisconnectHandler();
                GridFilterComboBoxMobile.ItemsSource = null;
                GridFilterComboBoxMobile = null;
                OrderTypeComboBox?.Handler?.DisconnectHandler();
                OrderTypeComboBox.ItemsSource = null;
                OrderTypeComboBox = null;
                OrderTypeComboBoxButtonStack?.Handler?.DisconnectHandler();
                OrderTypeComboBoxButtonStack.ItemsSource = null;
                OrderTypeComboBoxButtonStack = null;
                OrderTypeComboBoxMobile.ItemsSource = null;
                OrderTypeComboBoxMobile?.Handler?.DisconnectHandler();
                OrderTypeComboBoxMobile = null;
                SalesRepsRadComboBox.ItemsSource = null;
                SalesRepsRadComboBox?.Handler?.DisconnectHandler();
                salesTax.ItemsSource = null;
                salesTax?.Handler?.DisconnectHandler();
                salesTax = null;
                SalesRepsRadComboBox = null;
                itemDataGrid.BindingContext = null;
                itemDataGrid.ItemsSource = null;
                itemDataGrid.Handler?.DisconnectHandler();
                itemDataGrid.Columns.Clear();
                itemDataGrid.Children.Clear(); // Clear child's in view
                itemDataGrid.Clear();
                itemDataGrid = null;
                customerName = null;
                vm = null;
                BindingContext = null;
                UnapplyBindings();
                // The page's own handler is disconnected on every platform except Android.
                if (DeviceInfo.Platform != DevicePlatform.Android)
                {
                    Handler?.DisconnectHandler();
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }
    #endregion

    #region DataGridInit
    /// <summary>
    /// Initializes the data grid.
    /// </summary>
    private void DataGridInit()
    {
        try
        {
            // Columns come from vm.GridPropertyList, and rows are styled by the
            // "RowColorPriceAlert" application resource. If that resource is missing or has
            // another type, the lookup or cast throws and the error is logged.
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, vm, (DataGridStyleSelector)Microsoft.Maui.Controls.Application.Current.Resources["RowColorPriceAlert"]);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "DataGridInit", string.Empty);
        }
    }
    #endregion

    #region Button Clicked

    /// <summary>
    /// Handles the click event for the "More" buttons.
    /// </summary>
    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // On phones, opening or closing the popup first leaves whichever advance-filter mode
            // is active. In the after-apply case, IsAdvanceFilter is also cleared.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                if (vm.IsAdvanceFilter)
                {
                    vm.IsAdvanceFilter = false;
                    vm.IsAdvanceFilterOffBtn = false;
                    vm.IsAllowAdvanceFilter = true;
                }
                else if (vm.IsAdvanceFilterPhoneView)
                {
                    vm.IsAdvanceFilterPhoneView = false;
                    vm.IsAllowAdvanceFilter = true;
                }
                else if (vm.IsAdvanceFilterAfterApply)
                {
                    vm.IsAdvanceFilterAfterApply = false;
                    vm.IsAdvanceFilterOffBtn = false;
                    vm.IsAllowAdvanceFilter = true;
                    vm.IsAdvanceFilter = false;
                }
            }
            // The backdrop flag decides the toggle, so the same button both opens and closes the
            // popup.
            if (!vm.IsVisibleBackdrop)
            {
                await OpenToolbar();
            }
            else
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "MoreButtons_Clicked", string.Empty);
        }
    }

    /// <summary>
    /// Handles the tap gesture event.
    /// </summary>
    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // A tap only closes the popup; it never opens it.
            if (vm.IsVisibleBackdrop)
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "TapGestureRecognizer_Tapped", string.Empty);
        }
    }
    #endregion

    #region OpenToolbar

    /// <summary>
    /// Opens the toolbar.
    /// </summary>
    private async Task OpenToolbar()
    {
        try
        {
            // The flag is set before the animation starts, so a second click during the animation
            // closes the popup instead of opening it again.
            vm.IsVisibleBackdrop = true;
            // Any of the four dropdown flags triggers the reset.
            if (vm.IsDropDownClose || vm.IsDropDownCloseFilter || vm.IsDropDownSalesTaxClose || vm.IsDropDownSaleTaxClose)
            {
                vm.IsDropDownClose = false;
                vm.IsDropDownCloseFilter = false;
                vm.IsDropDownSalesTaxClose = false;
            }
            // The fade and the slide run at the same time. The backdrop starts taking input only
            // after both have finished.
            await Task.WhenAll(
                Backdrop.FadeTo(1, duration),
                ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
            );
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "OpenToolbar", string.Empty);
        }
    }

    #endregion

    #region CloseToolbar

    /// <summary>
    /// Closes the toolbar.
    /// </summary>
    private async Task CloseToolbar()
    {
        try
        {
            await Task.WhenAll
                (
                    Backdrop.FadeTo(0, duration),
                    ButtonsPopUp.TranslateTo(0, -300, duration, Easing.CubicOut)
                );
            // Once faded out, the backdrop goes behind the content (ZIndex -1) and lets taps
            // through. The open flag is cleared last, after the animation.
            Backdrop.ZIndex = -1;
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "CloseToolbar", string.Empty);
        }
    }

    #endregion

    #region CustomerInfo_Tapped

    private async void CustomerInfo_Tapped(object sender, EventArgs e)
    {
        try
        {
            // The popup is marked closed before the customer detail popup is shown. The method
            // waits for that popup to close, then calls BackdropClose.
            vm.IsVisibleBackdrop = false;
            await Shell.Current.ShowPopupAsync(new CustomerDetailInfoPopUp(vm.Customer.Id));
            vm.BackdropClose();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "CustomerInfo_Tapped", string.Empty);
        }
    }

    #endregion

    #region Entry Event

    /// <summary>
    /// Handles the event when the text in an entry field changes.
    /// </summary>
    /// <param name="sender">The entry field whose text has changed.</param>
    /// <param name="e">The event arguments.</param>
    private async void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            // ValidateIntNumber returns either the string "INVALID" or text to parse. On
            // "INVALID", StepQty is reset to 1 and an alert is shown. IsDisplayPopup prevents a
            // second alert while one is already showing.
            var qty = Radius360XGlobal.ValidateIntNumber(e);
            if (vm != null)
            {
                if (qty.Equals("INVALID"))
                {
                    if (vm.IsDisplayPopup == false)
                    {
                        vm.IsDisplayPopup = true;
                        vm.StepQty = 1;
                        await Shell.Current.DisplayAlert("Alert", "Step Qty can not be more then 9999.", "Ok");
                        vm.IsDisplayPopup = false;
                    }
                }
                else
                {
                    // If qty does not parse, TryParse leaves sQty at 0, so StepQty becomes 0.
                    Int32.TryParse(qty, out int sQty);
                    vm.StepQty = sQty;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "Entry_TextChanged", string.Empty);
        }
    }

    /// <summary>
    /// Handles the event when an entry field loses focus.
    /// </summary>
    /// <param name="sender">The entry field.</param>
    /// <param name="e">The focus event arguments.</param>
    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // Only exactly empty text is replaced with "1"; text made only of spaces is kept.
        if ((sender as Microsoft.Maui.Controls.Entry).Text == "")
        {
            (sender as Microsoft.Maui.Controls.Entry).Text = "1";
        }
    }
    #endregion

    #region ContentPage_SizeChanged

    /// <summary>
    /// Handles the event when the content page size changes.
    /// </summary>
    /// <param name="sender">The content page.</param>
    /// <param name="e">The event arguments.</param>
    private void ContentPage_SizeChanged(object sender, EventArgs e)
    {
        try
        {
            // Orientation comes from the main display, not from the page size. Every size change
            // closes the backdrop and the sales tax dropdown before the layout flags are set.
            var device = DeviceInfo.Current.Idiom;
            var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
            vm.BackdropClose();
            if (salesTax.IsDropDownOpen)
            {
                salesTax.IsDropDownOpen = false;
            }
            if (vm.IsVisibleBackdrop)
            {
                vm.IsVisibleBackdrop = false;
            }
            // Phones in either orientation show the More button. A tablet in portrait changes
            // flags only when its width is 600 to 1200, so a 1300-wide portrait tablet, desktops
            // and unknown orientations keep their current flags.
            if (device == DeviceIdiom.Phone && orientation == DisplayOrientation.Portrait)
            {
                vm.IsVisibleLandscape = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisiblePortrait = true;
            }
            else if (device == DeviceIdiom.Phone && orientation == DisplayOrientation.Landscape)
            {
                vm.IsVisibleLandscape = true;
                vm.IsVisiblePortrait = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisibleBackdrop = false;
            }
            else if (device == DeviceIdiom.Tablet && orientation == DisplayOrientation.Portrait && Width >= 600 && Width <= 1200)
            {
                vm.IsVisibleLandscape = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisiblePortrait = true;
            }
            else if (device == DeviceIdiom.Tablet && orientation == DisplayOrientation.Landscape)
            {
                vm.IsVisibleLandscape = true;
                vm.IsVisiblePortrait = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisibleBackdrop = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }
    #endregion

    #region SalesTaxCombo_SelectionChanged

    /// <summary>
    /// Handles the event when the selection in the sales tax combo box changes.
    /// </summary>
    /// <param name="sender">The sales tax combo box.</param>
    /// <param name="e">The event arguments.</param>
    private void SalesTaxCombo_SelectionChanged(object sender, ComboBoxSelectionChangedEventArgs e)
    {
        // A hidden combo box is ignored, and so is a selection that is not a MasterMod. Clearing
        // the selection therefore leaves vm.Tax unchanged.
        if ((sender as RadComboBox).IsVisible)
        {
            if ((sender as RadComboBox).SelectedItem is MasterMod selectedItem)
            {
                vm.Tax = selectedItem;
            }
        }
    }
    #endregion
}
