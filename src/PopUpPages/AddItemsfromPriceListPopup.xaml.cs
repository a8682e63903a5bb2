/*
 * Lets the user check items in a price-list grid and save them into a customer's unsent order,
 * inside a popup that a display change also closes. The constructor creates the view model, sizes
 * the popup and subscribes to events. OnParentSet builds the main grid's columns, and OnOpened
 * adds the grid command and the filter handlers. OnClosed detaches those handlers and tears down
 * the grids, combo boxes and view model. A backdrop and slide-up toolbar are animated by
 * OpenToolbar and CloseToolbar, driven by a button, a tap and a pan. The view model's three
 * dropdown flags are shared across handlers, and Close passes "OnlyClose", "Added" or
 * "CloseOnResize" as the result.
 */
using BelraTro.CustomControls;
using BelraTro.Models;
using BelraTro.ViewModels;
using BelraTro.Views;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Telerik.Maui.Controls;

namespace BelraTro.PopUpPages;

public partial class AddItemsfromPriceListPopup : Popup
{
    #region Declaration
    /// <summary>
    /// View model that is also the BindingContext; OnClosed disposes it and sets it to null, so
    /// code that may run after closing checks it first.
    /// </summary>
    AddItemFromPriceListPopupViewModel vm;
    /// <summary>
    /// Passed straight through to SaveDataToUnsent when items are added.
    /// </summary>
    private bool isConfirm = false;
    /// <summary>
    /// Length in milliseconds of the toolbar's fade and slide animations.
    /// </summary>
    private uint duration = 100;
    /// <summary>
    /// TranslationY of the toolbar when fully open: 20 on Android, 60 elsewhere. Pan offsets are
    /// added to it.
    /// </summary>
    private double openY;
    /// <summary>
    /// Latest TotalY seen while a pan is running. It is read when the pan completes to decide
    /// whether to reopen or close the toolbar.
    /// </summary>
    double lastPanY = 0;
    /// <summary>
    /// Column builder used for both grids; OnClosed sets it to null.
    /// </summary>
    DynamicGrid dynamicGrid;

    #endregion

    #region Pop-Up Load/Open and Close

    public AddItemsfromPriceListPopup(string customerId, string salesRepCustomerRelationId, int ordType, bool isConfirm = false)
    {
        InitializeComponent();
        dynamicGrid = new DynamicGrid();
        // The view model is built from customerId first, and the remaining properties are then set
        // on it.
        BindingContext = vm = new AddItemFromPriceListPopupViewModel(customerId);
        vm.SalesRepCustomerRelationId = salesRepCustomerRelationId;
        vm.IsVisibleBackdrop = false;
        vm.OrdType = ordType;
        this.isConfirm = isConfirm;
        // Any main display change, such as a rotation, closes the popup. The subscription is
        // removed in OnClosed, CloseClicked and the handler itself.
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        // PopupSize may set itemDataGrid.WidthRequest, so it must run after InitializeComponent
        // has created the grid.
        PopupSize();
        // With outside taps disabled, the popup closes only through its buttons, an add,
        // CloseOnResize or a display change.
        CanBeDismissedByTappingOutsideOfPopup = false;
        Opened += OnOpened;
        Closed += OnClosed;

        // Rows of the main grid are grouped by their Name property.
        itemDataGrid.GroupDescriptors.Add(new Telerik.Maui.Controls.Compatibility.Common.Data.PropertyGroupDescriptor()
        {
            PropertyName = "Name",
        });
        // Placeholders start raised by a 60 ms animation: the main label by 50 on every idiom, the
        // from/to labels by 6 on phones and 10 otherwise.
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            lblPlaceholder.TranslateTo(0, -50, 60, Easing.Linear);
            fromlaceholder.TranslateTo(0, -6, 60, Easing.Linear);
            toPlaceholder.TranslateTo(0, -6, 60, Easing.Linear);

        }
        else
        {
            lblPlaceholder.TranslateTo(0, -50, 60, Easing.Linear);
            fromlaceholder.TranslateTo(0, -10, 60, Easing.Linear);
            toPlaceholder.TranslateTo(0, -10, 60, Easing.Linear);

        }
        openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
    }
    protected void OnClosed(object sender, PopupClosedEventArgs args)
    {
        // This reads the same view-model flag OnOpened used, so handlers are removed only when
        // they were added. It must run before vm is set to null below.
        if (vm.IsAdvanceFilterEnabledFromClientOption)
        {
            advanceFitler.FiltersApplied -= CustomFilterControl_FiltersApplied;
            advanceFitler.RemoveAllFilter();
            appliedFilterView.RemoveFilterClicked -= RemoveAFilter;
            appliedFilterView.AfterApplyViewClearAllClicked -= AfterApplyClearAll;
        }
        // Removes the command OnOpened added, so reopening does not stack commands.
        itemDataGrid.Commands.Clear();



        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        Opened -= OnOpened;
        Closed -= OnClosed;
        dynamicGrid = null;
        // Disposal happens after every handler that reads vm has been unsubscribed above.
        vm.Dispose();
        vm = null;

        BindingContext = null;
        itemDataGrid.BindingContext = null;
        itemDataGrid.ItemsSource = null;
        itemDataGrid.Handler?.DisconnectHandler();
        itemDataGrid.Columns.Clear();
        itemDataGrid.Clear();

        // The grid is emptied and its handler disconnected before the field is set to null.
        itemDataGrid = null;

        itemProductInfoDataGrid.BindingContext = null;
        itemProductInfoDataGrid.ItemsSource = null;
        itemProductInfoDataGrid.Handler?.DisconnectHandler();
        itemProductInfoDataGrid.Columns.Clear();
        itemProductInfoDataGrid.Clear();
        itemProductInfoDataGrid = null;

        InventorySitesComboBox.ItemsSource = null;
        InventorySitesComboBox.BindingContext = null;
        InventorySitesComboBox.Handler?.DisconnectHandler();


        GridFilterComboBox.ItemsSource = null;
        GridFilterComboBox.BindingContext = null;
        GridFilterComboBox.Handler?.DisconnectHandler();

        InventorySitesMobileComboBox.ItemsSource = null;
        InventorySitesMobileComboBox.BindingContext = null;
        InventorySitesMobileComboBox.Handler?.DisconnectHandler();

        filterCombo.ItemsSource = null;
        filterCombo.BindingContext = null;
        filterCombo.Handler?.DisconnectHandler();

        // Removes the XAML bindings from the popup itself after the child controls are detached.
        UnapplyBindings();
        // The popup's own handler is disconnected on every platform except iOS.
        if (DeviceInfo.Platform != DevicePlatform.iOS)
        {
            Handler?.DisconnectHandler();
        }

    }

    protected void OnOpened(object sender, PopupOpenedEventArgs args)
    {
        try
        {
            // Adds the grid command on every open; OnClosed clears it again.
            itemDataGrid.Commands.Add(new AddItemFromPricelistLMDCommand());

            // The spread passes a new array copied from GridPropertyListPopUp to build the
            // product-info grid's columns.
            dynamicGrid.SetGridColumn(itemProductInfoDataGrid, [.. vm.GridPropertyListPopUp]);
            if (vm.IsAdvanceFilterEnabledFromClientOption)
            {
                // Filter handlers are attached only when the client option enables advanced
                // filtering, matching the removal in OnClosed.
                advanceFitler.FiltersApplied += CustomFilterControl_FiltersApplied;
                appliedFilterView.RemoveFilterClicked += RemoveAFilter;
                appliedFilterView.AfterApplyViewClearAllClicked += AfterApplyClearAll;
            }

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        try
        {
            // Runs only when the popup is attached to a parent, not when it is detached.
            if (Parent is not null)
            {
                // The grid is built in a dispatched callback with the busy flag raised around it.
                // The surrounding try covers only scheduling; DataGridInit catches its own errors.
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    vm.IsActivityInProgres = true;
                    // The 20 ms pause comes after the busy flag is set and before columns are
                    // built, so the indicator can show first.
                    await Task.Delay(20);
                    DataGridInit();
                    vm.IsActivityInProgres = false;
                });
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }
    private void PopupSize()
    {
        try
        {
            // Every branch applies the same global popup size; they differ only in alignment and
            // whether the main grid's width is pinned.
            Size popupSize = Radius360XGlobal.PopupSize;
            if (DeviceInfo.Platform == DevicePlatform.WinUI || DeviceInfo.Platform == DevicePlatform.MacCatalyst)
            {
                AddItemsfromPriceList.Size = popupSize;
            }
            else if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                {

                    // On iOS the popup is aligned to the top-left instead of being centred.
                    AddItemsfromPriceList.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                    AddItemsfromPriceList.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                    AddItemsfromPriceList.Size = popupSize; ;
                    itemDataGrid.WidthRequest = popupSize.Width;

                }
                else
                {
                    AddItemsfromPriceList.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                    AddItemsfromPriceList.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
                    AddItemsfromPriceList.Size = popupSize; ;



                }
            }
            else
            {
                // Covers Android and any platform not matched above. Only non-tablets pin the main
                // grid's width to the popup width.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                {
                    AddItemsfromPriceList.Size = popupSize;
                }
                else
                {
                    AddItemsfromPriceList.Size = popupSize;
                    itemDataGrid.WidthRequest = popupSize.Width;
                }
            }

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Unsubscribes before closing, so a second display change during the close does not call
        // Close again.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        Close();
    }

    void DataGridInit()
    {
        try
        {
            // Columns come from GridPropertyList, and rows are styled by the app-level
            // "RowColorPriceAlert" style selector.
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, Microsoft.Maui.Controls.Application.Current.Resources["RowColorPriceAlert"] as Telerik.Maui.Controls.Compatibility.DataGrid.DataGridStyleSelector);

            // Sorts the grid on AvailableQty, with 1 as the second argument.
            vm.objRadius360XQuery.SortDescriptors(itemDataGrid, 1, "AvailableQty");
            if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet || DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
            {
                // IsFrozen is flipped rather than set, so the result depends on what SetGridColumn
                // left. Tablets and desktops flip Select and Name; phones flip only Select.
                itemDataGrid.Columns["Select"].IsFrozen = !itemDataGrid.Columns["Select"].IsFrozen;
                itemDataGrid.Columns["Name"].IsFrozen = !itemDataGrid.Columns["Name"].IsFrozen;
            }
            else
            {
                itemDataGrid.Columns["Select"].IsFrozen = !itemDataGrid.Columns["Select"].IsFrozen;
            }

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }


    private void CloseClicked(object sender, EventArgs e)
    {
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            // Dropdown flags are cleared before closing with the "OnlyClose" result.
            vm.IsDropDownClose = false;
            vm.IsDropDownCloseFilter = false;
            vm.IsDropDownClosePhFilter = false;
            Close("OnlyClose");
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private void Add_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Open dropdowns are closed before the add logic runs.
            if (vm.IsDropDownClose || vm.IsDropDownClosePhFilter || vm.IsDropDownCloseFilter)
            {
                vm.IsDropDownClose = false;
                vm.IsDropDownCloseFilter = false;
                vm.IsDropDownClosePhFilter = false;
            }
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
            {
              try
              {
                // When IsValidQuantity is set, this click only resets it and nothing is added; the
                // next click goes through.
                if (vm.IsValidQuantity)
                {
                    vm.IsValidQuantity = false;
                }
                else
                {
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DUPLICATE_ITEM))
                    {

                        // Builds one string of the checked ItemIds: IDs A and B become "A','B".
                        var op = string.Join("','", vm.AddItemFromPriceCheckedList.Select(x => x.ItemId));
                        if (vm.CheckUnsentDuplicateItems(op))
                        {
                            // If the user answers No, checked rows whose ItemId is in vm.ItmIds
                            // get RowColorStatus 1 and redraw, and nothing is saved.
                            if (!await DisplayAlert.ShowAlertAsync("Alert!", "Some of the selected items are duplicate, do you still want to continue ?", "Yes", "No"))
                            {
                                if (vm.AddItemFromPriceCheckedList.Where(x => vm.ItmIds.Contains(x.ItemId)).Any())
                                {
                                    foreach (var item in vm.AddItemFromPriceList.Where(x => vm.ItmIds.Contains(x.ItemId)))
                                    {
                                        item.RowColorStatus = 1;
                                        item.ChangedRowColorStatus();
                                    }

                                }
                                return;
                            }
                        }
                    }
                    // Only checked-list rows whose Column6 is the text "True" are saved.
                    IEnumerable<NewOrderGridProperty> selectedItem = vm.AddItemFromPriceCheckedList.Where(x => (x.Column6 == "True"));
                    // With no matching rows, the popup stays open and nothing happens.
                    if (selectedItem != null && selectedItem.Count() > 0)
                    {
                        vm.IsActivityInProgres = true;
                        // The 300 ms pause after raising the busy flag lets the indicator appear
                        // before the save starts.
                        await Task.Delay(300);
                        // Items go into the customer's unsent order for the selected inventory
                        // site.
                        vm.objRadius360XQuery.SaveDataToUnsent(selectedItem.ToList(), vm.CustomerId, vm.SalesRepCustomerRelationId, vm.IsOrderGuide, vm.PriceLavelId, vm.InventorySite.ID, vm.InventorySite.Name, isConfirm, vm.OrdType);
                        vm.IsActivityInProgres = false;
                        // "Added" lets the caller tell a save apart from a plain close.
                        Close("Added");
                    }
                }
              }
              catch (Exception ex)
              {
                  // vm may already be null if the popup closed while this callback was pending.
                  if (vm != null) vm.IsActivityInProgres = false;
                  BaseViewModel.AppErrorLogs(ex, nameof(AddItemsfromPriceListPopup), nameof(Add_Clicked), "");
              }
            });

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    #endregion
    #region UI Actions
    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Toggles the toolbar. When it is already open, the price-between search runs before
            // it closes.
            if (!vm.IsVisibleBackdrop)
            {
                await OpenToolbar();
            }
            else
            {
                vm.PriceBetweenSearchCommand.Execute(null);
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // A tap closes the toolbar only when the backdrop is showing.
            if (vm.IsVisibleBackdrop)
                await CloseToolbar();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        if (e.StatusType == GestureStatus.Running)
        {
            lastPanY = e.TotalY;
            // Upward drags are still recorded in lastPanY but do not move the toolbar. A downward
            // drag of 80 puts it at openY + 80, which is 100 on Android.
            if (e.TotalY <= 0) return;
            ButtonsPopUp.TranslationY = openY + e.TotalY;
        }
        else if (e.StatusType == GestureStatus.Completed)
        {
            // On release the toolbar reopens when the last recorded TotalY is below 110; a
            // longer downward drag closes it.
            if (lastPanY < 110)
                await OpenToolbar();
            else
                await CloseToolbar();
        }
    }
    #endregion
    #region PopUp Methods
    private async Task OpenToolbar()
    {
        try
        {
            // Open dropdowns are closed before the toolbar slides in.
            if (vm.IsDropDownClose || vm.IsDropDownClosePhFilter || vm.IsDropDownCloseFilter)
            {
                vm.IsDropDownClose = false;
                vm.IsDropDownCloseFilter = false;
                vm.IsDropDownClosePhFilter = false;
            }
            vm.IsVisibleBackdrop = true;
            // Each open resets the price range to 0–99999.
            vm.MinPrice = 0;
            vm.MaxPrice = 99999;
            // The fade and slide run together over duration. The backdrop takes input only after
            // both finish.
            _ = await Task.WhenAll
            (
                  Backdrop.FadeTo(1, duration),
                  ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
            );
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }

    }
    private async Task CloseToolbar()
    {
        try
        {
            if (vm.IsDropDownClose || vm.IsDropDownClosePhFilter || vm.IsDropDownCloseFilter)
            {
                vm.IsDropDownClose = false;
                vm.IsDropDownCloseFilter = false;
                vm.IsDropDownClosePhFilter = false;
            }
            // The toolbar slides to a TranslationY of 700.
            _ = await Task.WhenAll
            (
                  Backdrop.FadeTo(0, duration),
                  ButtonsPopUp.TranslateTo(0, 700, duration, Easing.CubicIn)
            );
            // The backdrop stops catching taps, and IsVisibleBackdrop is cleared only after both
            // animations finish.
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }
    #endregion

    #region Entry Validations


    private void PriceRangeEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            ((Entry)sender).Text = Radius360XGlobal.ValidateNumber(e);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private async void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            string value = Radius360XGlobal.ValidateIntNumber(e);
            if (vm != null)
            {
                // For "INVALID", StepQty is reset to 1 and an alert is shown. IsDisplayPopup keeps
                // repeated text changes from stacking alerts while one is open.
                if (value.Equals("INVALID"))
                {
                    if (!vm.IsDisplayPopup)
                    {
                        vm.IsDisplayPopup = true;
                        vm.StepQty = 1;
                        await Shell.Current.DisplayAlert("Alert", "Step Qty can not be more then 9999.", "Ok");
                        vm.IsDisplayPopup = false;
                    }
                }
                else
                {
                    // A failed parse leaves stpQty at 0, so empty text sets StepQty to 0.
                    int.TryParse(value, out int stpQty);

                    vm.StepQty = stpQty;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(AddItemsfromPriceListPopup), nameof(Entry_TextChanged));
        }
    }
    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // An entry left empty is refilled with "1" when it loses focus.
        if (((Entry)sender).Text == "")
        {
            ((Entry)sender).Text = "1";
        }
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        // A "0" is cleared when the entry gains focus, so typing replaces it.
        if (((Entry)sender).Text == "0")
        {
            ((Entry)sender).Text = "";
        }
    }
    #endregion
    private void Inventory_SelectionChanged(object sender, Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs e)
    {
        try
        {
            // Only a visible combo box updates the selection.
            if (((RadComboBox)sender).IsVisible)
            {
                InventorySite inventory = ((RadComboBox)sender).SelectedItem as InventorySite;
                if (inventory != null)
                {
                    // IsSelectionChanged is true only while InventorySite is being assigned.
                    vm.IsSelectionChanged = true;
                    vm.InventorySite = inventory;
                    vm.IsSelectionChanged = false;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }
    /// <summary>
    /// Public Close To Avoid Error on Resize
    /// </summary>
    public void CloseOnResize()
    {
        try
        {
            // Every branch ends in Close("CloseOnResize"); they differ only in which flags are
            // cleared. IsDropDownClosePhFilter is never touched. Nothing happens once vm is null.
            if (vm != null)
            {
                if (vm.IsDropDownClose && vm.IsDropDownCloseFilter)
                {
                    vm.IsDropDownCloseFilter = false;
                    vm.IsDropDownClose = false;
                    Close("CloseOnResize");
                }
                else if (vm.IsDropDownClose)
                {
                    vm.IsDropDownClose = false;
                    Close("CloseOnResize");
                }
                else if (vm.IsDropDownCloseFilter)
                {
                    vm.IsDropDownCloseFilter = false;
                    Close("CloseOnResize");
                }
                else
                {
                    Close("CloseOnResize");
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Hides the product-info panel without closing the popup.
            vm.IsVisibleProductInfo = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private void TapGestureRecognizer_Tapped_1(object sender, TappedEventArgs e)
    {
        // Tapping the area clears all three dropdown flags when any of them is set.
        if (vm.IsDropDownClose || vm.IsDropDownClosePhFilter || vm.IsDropDownCloseFilter)
        {
            vm.IsDropDownClose = false;
            vm.IsDropDownCloseFilter = false;
            vm.IsDropDownClosePhFilter = false;
        }
    }
}
