/*
 * A popup lets the user pick items for a customer order from a data grid and saves the checked
 * ones to the unsent list. The constructor creates the view model, shows or hides the
 * step-quantity controls by client option, sizes the popup and subscribes to display, open and
 * close events. Opening hooks up the advanced-filter events, adds an AddItemsLMDCommand to the
 * item grid and loads filters and inventory on a background task; attaching to a parent builds the
 * grid columns on the main thread. A sliding button toolbar with a backdrop opens and closes
 * through OpenToolbar and CloseToolbar. OnClosed undoes the subscriptions and detaches the grids,
 * combo boxes and handlers, then disposes the view model and sets it to null.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using BelraTro.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using static Microsoft.Maui.ApplicationModel.Permissions;
using DevicePlatform = Microsoft.Maui.Devices.DevicePlatform;
using Microsoft.Maui.Devices;
using BelraTro.ViewModels;
using Microsoft.Maui.Storage;
using static SQLite.SQLite3;
using CommunityToolkit.Maui.Converters;
using BelraTro.CustomControls;
using BelraTro.Helpers.Commands;
using BelraTro.Models;

namespace BelraTro.PopUpPages;

public partial class AddItemsPopUp : Popup
{
    /// <summary>
    /// View model that is also the BindingContext; OnClosed disposes it and sets it to null.
    /// </summary>
    AddItemsPopUpViewModel vm;
    /// <summary>
    /// Length in milliseconds of both the backdrop fade and the toolbar slide.
    /// </summary>
    uint duration = 100;
    /// <summary>
    /// Passed unchanged to SaveDataToUnsent when items are added.
    /// </summary>
    bool isConfirm;
    /// <summary>
    /// Builds the columns of the item grid and the product-info grid; set to null on close.
    /// </summary>
    DynamicGrid dynamicGrid;
    /// <summary>
    /// Last TotalY seen while a pan runs, read when the gesture completes to choose between opening
    /// and closing the toolbar.
    /// </summary>
    double lastPanY;
    /// <summary>
    /// Y translation of the toolbar when open: 20 on Android, 60 on other platforms; a downward
    /// drag adds to it.
    /// </summary>
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;

    public AddItemsPopUp(string customerId, string salesRepCustomerRelationId, int ordType, bool isConfirm = false)
    {
        InitializeComponent();
        // The view model becomes the BindingContext before its flags are set below, so the
        // bindings see the later changes.
        dynamicGrid = new DynamicGrid(); BindingContext = vm = new AddItemsPopUpViewModel(customerId);
        // With family automation allowed, user sorting is turned off and all four step-quantity
        // controls (tablet and phone layouts) are hidden; otherwise all four are shown.
        if(Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
        {
            this.itemDataGrid.UserSortMode = Telerik.Maui.Controls.Compatibility.Common.Data.DataGridUserSortMode.None;
            this.stepQty.IsVisible = false;
            this.stepQtyEntry.IsVisible = false;
            this.stepQtyPhone.IsVisible = false;
            this.stepQtyEtyPhone.IsVisible = false;
        }
        else
        {
            this.stepQty.IsVisible = true;
            this.stepQtyEntry.IsVisible = true;
            this.stepQtyPhone.IsVisible = true;
            this.stepQtyEtyPhone.IsVisible = true;
        }
        // The toolbar starts closed: the More button is visible and the backdrop is hidden.
        vm.IsVisibleMoreBtn = true;
        vm.IsVisibleBackdrop = false;
        vm.SalesRepCustomerRelationId = salesRepCustomerRelationId;
        vm.OrdType = ordType;
        // Taps outside do not dismiss the popup; only the Close calls in this class do.
        CanBeDismissedByTappingOutsideOfPopup = false;
        this.isConfirm = isConfirm;
        PopupSize();
        // Any change to the main display, such as a rotation, closes the popup through
        // Current_MainDisplayInfoChanged.
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        this.Opened += OnOpened;
        this.Closed += OnClosed;
        vm.SetDaynamicButton();
    }

    protected void OnClosed(object sender, PopupClosedEventArgs args)
    {
        // The filter handlers are removed under the same client-option check that OnOpened used to
        // add them.
        if(vm.IsAdvanceFilterEnabledFromClientOption)
        {
            this.advanceFitler.FiltersApplied -= CustomFilterControl_FiltersApplied;
            this.advanceFitler.RemoveAllFilter();
            this.appliedFilterView.RemoveFilterClicked -= RemoveAFilter;
            this.appliedFilterView.AfterApplyViewClearAllClicked -= AfterApplyClearAll;
        }

        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        dynamicGrid = null; vm.Dispose();
        vm = null;
        // Removes the AddItemsLMDCommand that OnOpened added.
        this.itemDataGrid.Commands.Clear();
        Opened -= OnOpened; this.Closed -= OnClosed;
        // Each of the three grids is detached in the same order: binding, items, columns,
        // children, native handler, parent, and then the field itself is set to null.
        itemDataGrid.BindingContext = null;
        itemDataGrid.ItemsSource = null;
        itemDataGrid.Columns.Clear();
        itemDataGrid.Children.Clear();
        itemDataGrid.Handler?.DisconnectHandler();
        itemDataGrid.Parent= null;
        itemDataGrid = null;
        item_DataGrid.BindingContext = null;
        item_DataGrid.ItemsSource = null;
        item_DataGrid.Columns.Clear();
        item_DataGrid.Children.Clear();
        item_DataGrid.Handler?.DisconnectHandler();
        item_DataGrid.Parent = null;
        item_DataGrid = null;
        itemProductInfoDataGrid.BindingContext = null;
        itemProductInfoDataGrid.ItemsSource = null;
        itemProductInfoDataGrid.Columns.Clear();
        itemProductInfoDataGrid.Children.Clear();
        itemProductInfoDataGrid.Handler?.DisconnectHandler();
        itemProductInfoDataGrid.Parent = null;
        itemProductInfoDataGrid = null;
        // The four combo boxes are detached in the same way, but their fields keep their
        // references.
        InventorySitesComboBox.ItemsSource = null;
        InventorySitesComboBox.BindingContext = null;
        InventorySitesComboBox.Handler?.DisconnectHandler();
        InventorySitesComboBox.Parent = null;
        GridFilterComboBox.ItemsSource = null;
        GridFilterComboBox.BindingContext = null;
        GridFilterComboBox.Handler?.DisconnectHandler();
        GridFilterComboBox.Parent= null;
        InventorySitesMobileComboBox.ItemsSource = null;
        InventorySitesMobileComboBox.BindingContext = null;
        InventorySitesMobileComboBox.Handler?.DisconnectHandler();
        InventorySitesMobileComboBox.Parent = null;
        filterCombo.ItemsSource = null;
        filterCombo.BindingContext = null;
        filterCombo.Handler?.DisconnectHandler();
        filterCombo.Parent = null;
        this.UnapplyBindings();
        // The popup's own native handler is disconnected on every platform except iOS.
        if (DeviceInfo.Platform != DevicePlatform.iOS)
        {
            this.Handler?.DisconnectHandler();
        }
        this.Parent = null;
    }

    protected void OnOpened(object sender, PopupOpenedEventArgs args)
    {
        if(vm.IsAdvanceFilterEnabledFromClientOption)
        {
            this.advanceFitler.FiltersApplied += CustomFilterControl_FiltersApplied;
            this.appliedFilterView.RemoveFilterClicked += RemoveAFilter;
            this.appliedFilterView.AfterApplyViewClearAllClicked += AfterApplyClearAll;
        }
        // A new AddItemsLMDCommand is added on each open and removed again in OnClosed.
        itemDataGrid.Commands.Add(new AddItemsLMDCommand());
        // Filter and inventory loading runs on a thread-pool thread, so the popup opens without
        // waiting for it.
        Task.Run(() => { vm.GetFilterAndInventory(); });
    }

    /// <summary>
    /// Column setup runs only when the popup is attached, and it is posted to the main thread; the
    /// try block covers only the posting, not exceptions thrown inside the lambda.
    /// </summary>
    protected override void OnParentSet()
    {
        base.OnParentSet();
        try
        {
            if (Parent != null)
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    vm.IsActivityInProgres = true;
                    // The short delay lets the busy indicator show before the column building
                    // blocks the UI thread.
                    await Task.Delay(20);
                    DataGridInit();
                    // The product-info grid gets its columns from a snapshot list of
                    // GridPropertyListPopUp.
                    dynamicGrid.SetGridColumn(itemProductInfoDataGrid, vm.GridPropertyListPopUp.ToList());
                    vm.IsActivityInProgres = false;
                });
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Every platform uses Radius360XGlobal.PopupSize. iOS anchors the popup at the top-left, and
    /// phones (iOS phones and non-tablet devices outside iOS, WinUI and Mac Catalyst) also fix the
    /// item grid width to the popup width.
    /// </summary>
    void PopupSize()
    {
        var size = Radius360XGlobal.PopupSize;
        if (DeviceInfo.Platform == DevicePlatform.WinUI || DeviceInfo.Platform == DevicePlatform.MacCatalyst)
        {
            Additems.Size = size;
        }
        else if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                Additems.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                Additems.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                Additems.Size = size;
                itemDataGrid.WidthRequest = size.Width;
            }
            else
            {
                Additems.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                Additems.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                Additems.Size = size;
            }
        }
        else
        {
            if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
            {
                Additems.Size = size;
            }
            else
            {
                Additems.Size = size;
                itemDataGrid.WidthRequest = size.Width;
            }
        }
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Unsubscribes first so that only the first display change reaches Close.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            Close();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }


    private void DataGridInit()
    {
        try
        {
            // Columns come from GridPropertyList and rows are styled by the "RowColorPriceAlert"
            // application resource; if that key is missing, the exception is logged and
            // SelectAllCol is skipped.
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)Application.Current.Resources["RowColorPriceAlert"]);
            vm.SelectAllCol(itemDataGrid);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Copies the last applied price range into the editable fields before toggling, so the
            // toolbar shows the range that is actually in effect.
            vm.MinPrice = vm.MinPriceApply;
            vm.MaxPrice = vm.MaxPriceApply;
            if (!vm.IsVisibleBackdrop)
                await OpenToolbar();
            else
                await CloseToolbar();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private async void CloseClicked(object sender, EventArgs e)
    {
        // Unsubscribes from display changes and closes the dropdowns before closing with the
        // result "OnlyClose", which differs from "Added" and "CloseOnResize".
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            vm.IsDropDownClose = false; vm.IsDropDownCloseFilter = false; vm.IsDropDownClosePhFilter = false;
            Close("OnlyClose");
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // Tapping the backdrop only closes the toolbar; it never opens it.
            if (vm.IsVisibleBackdrop)
                await CloseToolbar();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        // While the drag runs, only downward movement moves the toolbar: on Android a 50-unit drag
        // places it at 20 + 50 = 70. Upward movement is still recorded in lastPanY.
        if (e.StatusType == GestureStatus.Running)
        {
            lastPanY = e.TotalY;
            if (e.TotalY > 0)
                ButtonsPopUp.TranslationY = openY + e.TotalY;
        }
        else if (e.StatusType == GestureStatus.Completed)
        {
            // A drag that ended below 110 reopens the toolbar; a longer downward drag closes it.
            if (lastPanY < 110)
                await OpenToolbar();
            else
                await CloseToolbar();
        }
    }

    async Task OpenToolbar()
    {
        try
        {
            // The backdrop is made visible first, the fade and the slide run at the same time, and
            // the backdrop takes input only after both finish.
            vm.IsVisibleBackdrop = true;
            await Task.WhenAll(
            Backdrop.FadeTo(1, duration),
            ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn));
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    async Task CloseToolbar()
    {
        try
        {
            // Closes any open dropdown along with the backdrop; the More button is shown again in
            // every case.
            if (vm.IsDropDownClose || vm.IsDropDownClosePhFilter || vm.IsDropDownCloseFilter || vm.IsVisibleBackdrop)
            {
                vm.IsDropDownClose = false; vm.IsDropDownCloseFilter = false;
                vm.IsDropDownClosePhFilter = false;
                vm.IsVisibleBackdrop = false;
            }
            vm.IsVisibleMoreBtn = true;
            await Task.WhenAll(
                  Backdrop.FadeTo(0, duration),
                  ButtonsPopUp.TranslateTo(0, 700, duration, Easing.CubicIn));

            // The backdrop becomes input-transparent again so that taps reach the grid beneath it.
            Backdrop.InputTransparent = true;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void Add_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Open dropdowns are closed before the add work is posted to the main thread.
            if (vm.IsDropDownClose || vm.IsDropDownClosePhFilter || vm.IsDropDownCloseFilter)
            {
                vm.IsDropDownClose = false; vm.IsDropDownCloseFilter = false; vm.IsDropDownClosePhFilter = false;
            }
            MainThread.BeginInvokeOnMainThread(async () =>
            {
              try
              {
                // When IsValidQuantity is set, this click only clears the flag and nothing is
                // saved.
                if (vm.IsValidQuantity)
                {
                    vm.IsValidQuantity = false;
                    return;
                }

                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DUPLICATE_ITEM))
                {
                    // Item IDs are joined with "','"; for example, IDs A1 and B2 give A1','B2.
                    string strJoinedString = string.Join("','", vm.AddItemCheckedList.Select(x => x.ItemId));

                    if (vm.CheckUnsentDuplicateItems(strJoinedString))
                    {
                        bool isYes = await DisplayAlert.ShowAlertAsync("Alert!", "Some of the selected items are duplicate, do you still want to continue ?", "Yes", "No");
                        // If the user declines, rows whose IDs are in ItmIds are marked with
                        // RowColorStatus 1 and repainted, and the popup stays open.
                        if (!isYes)
                        {
                            if (vm.AddItemCheckedList.Where(x => vm.ItmIds.Contains(x.ItemId)).Any())
                            {
                                foreach (var item in vm.AddItemList.Where(x => vm.ItmIds.Contains(x.ItemId)))
                                {
                                    item.RowColorStatus = 1; item.ChangedRowColorStatus();
                                }
                            }
                            return;
                        }
                    }
                }

                // Only checked entries whose Column6 equals "True" are saved. Where never returns
                // null, so an empty match leaves the popup open and does nothing.
                var selectedItem = vm.AddItemCheckedList.Where(x => x.Column6 == "True");
                if (selectedItem != null && selectedItem.Count() > 0)
                {
                    vm.IsActivityInProgres = true;
                    // The delay gives the busy indicator time to show before the save runs on the
                    // UI thread.
                    await Task.Delay(30);
                    // The save uses the customer, relation, order-guide flag, price level,
                    // selected inventory site ID and name, isConfirm and order type.
                    vm.objRadius360XQuery.SaveDataToUnsent(selectedItem.ToList(), vm.CustomerId, vm.SalesRepCustomerRelationId, vm.IsOrderGuide, vm.PriceLavelId, vm.InventorySite.ID, vm.InventorySite.Name, isConfirm, vm.OrdType, true);
                    vm.IsActivityInProgres = false;
                    // Closes with the result "Added" after a successful save.
                    this.Close("Added");
                }
              }
              catch (Exception ex)
              {
                  // The null check is needed because OnClosed sets vm to null.
                  if (vm != null) vm.IsActivityInProgres = false;
                  BaseViewModel.AppErrorLogs(ex, nameof(AddItemsPopUp), nameof(Add_Clicked), "");
              }
            });
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void InventorySite_SelectionChanged(object sender, Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs e)
    {
    }

    private void TapGestureRecognizer_Tapped_1(object sender, TappedEventArgs e)
    {
        try
        {
            // A tap on this area closes whichever dropdowns are open.
            if (vm.IsDropDownClose || vm.IsDropDownClosePhFilter || vm.IsDropDownCloseFilter)
            {
                vm.IsDropDownClose = false; vm.IsDropDownCloseFilter = false; vm.IsDropDownClosePhFilter = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    public void CloseOnResize()
    {
        try
        {
            // Does nothing once vm has been cleared by OnClosed. Otherwise every branch closes
            // with "CloseOnResize"; the branches differ only in which dropdown flags are reset
            // first.
            if (vm != null)
            {
                if (vm.IsDropDownClose && vm.IsDropDownCloseFilter)
                {
                    vm.IsDropDownCloseFilter = false; vm.IsDropDownClose = false; this.Close("CloseOnResize");
                } else if (vm.IsDropDownClose) {
                    vm.IsDropDownClose = false; this.Close("CloseOnResize");
                }else if (vm.IsDropDownCloseFilter) { vm.IsDropDownCloseFilter = false; this.Close("CloseOnResize"); }
                else
                    this.Close("CloseOnResize");
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private async void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            // A result of "INVALID" resets StepQty to 1 and shows the 9999-limit alert.
            // IsDisplayPopup stops further alerts while one is on screen. Any other result is
            // parsed, and a non-integer result throws and is logged.
            string result = Radius360XGlobal.ValidateIntNumber(e);
            if (result.Equals("INVALID"))
            {
                if (!vm.IsDisplayPopup)
                {
                    vm.IsDisplayPopup = true; vm.StepQty = 1;
                    await Shell.Current.DisplayAlert("Alert", "Step Qty can not be more then 9999.", "Ok");
                    vm.IsDisplayPopup = false;
                }
            }
            else
                vm.StepQty = int.Parse(result);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(AddItemsPopUp), nameof(Entry_TextChanged), "");
        }
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // An empty entry is set back to "1" when it loses focus; a null Text is not caught by this
        // check.
        if (((Entry)sender).Text==string.Empty)((Entry)sender).Text = "1";
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Hides the product-info panel.
            vm.IsVisibleProductInfo = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    void CustomFilterControl_FiltersApplied(object? sender, ObservableCollection<ChipsetModel> selectedFilters)
    {
        // A non-empty selection clears the earlier applied filters and removes the
        // AddItemsLMDCommand before applying the new filters.
        if (selectedFilters != null && selectedFilters.Count > 0)
        {
            if (vm.AfterApplyFilters != null)
            {
                vm.AfterApplyFilters.Clear();
            }
            this.itemDataGrid.Commands.Clear();
            vm.ShowAndApplySelectedFilter(selectedFilters);
            vm.AdvanceFilterAfterApply();
        }
        else if (vm.AfterApplyFilters != null && vm.AfterApplyFilters.Count() > 0 && selectedFilters != null && selectedFilters.Count() == 0)
        {
            vm.IsVisibleNoData = false;
            vm.ClearAll();
            vm.LoadData();
            itemDataGrid.Commands.Add(new AddItemsLMDCommand());
            Radius360XGlobal.ShowToast("Please select some filters to apply.");
        }
        else
        {
            // A null selection, or an empty one with no filters applied, only shows the toast.
            Radius360XGlobal.ShowToast("Please select some filters to apply.");
        }
    }
}
