/*
 * A Community Toolkit popup for picking items to add to a customer's order guide, working through
 * a shared OGViewModel. The constructor resets the view model's add-item search state, binds the
 * grid to vm.OrderGuideAddItems, and queues a dispatcher call that joins the customer's current
 * order-guide item ids before GetAdditems runs. When the popup gets a parent, grid columns are
 * built on the dispatcher; opening registers a grid command, and closing removes it along with the
 * handlers, the binding context and the grid. A slide-down toolbar with a backdrop is toggled by
 * paired animations, and any main display change closes the popup.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using BelraTro.CustomControls;
using BelraTro.Helpers.Commands;
using BelraTro.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Page = Microsoft.Maui.Controls.Page;

namespace BelraTro.PopUpPages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddItemOrderGuidePopUp : Popup
{
    #region Variable and property


    OGViewModel vm;
    /// <summary>
    /// Duration in milliseconds shared by the backdrop fade and the toolbar slide, so both
    /// animations finish together.
    /// </summary>
    uint duration = 100u;
    /// <summary>
    /// Vertical offset the toolbar slides to when open: 20 on Android, 60 on other platforms. The
    /// closed position is 0.
    /// </summary>
    double openY = Microsoft.Maui.Controls.Device.RuntimePlatform == "Android" ? 20 : 60;
    double lastPanY;
    DynamicGrid dynamicGrid;
    #endregion
    #region Constructor

    internal AddItemOrderGuidePopUp(OGViewModel vm)
    {
        InitializeComponent();
        try
        {
            dynamicGrid = new DynamicGrid();
            // The chained assignment makes the field and the BindingContext the same view model
            // instance.
            BindingContext = this.vm = vm;
            vm.IsVisibleSearchFilter = false;
            vm.SearchBar = new SearchBar();
            vm.AddItemSearchBarText = "";
            addItemDataGrid.ItemsSource = vm.OrderGuideAddItems;
            // A fresh collection for checked items each time the popup is built, so earlier
            // selections are not carried in.
            vm.OrderGuideAddItemsChecked = new ObservableCollection<OrderGuideGridProperty>();

            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
            {
                var data = vm.objRadius360XQuery.GetCustomerOrderGuideItems(0, 0, vm.SearchBarText, true, vm.CustomerId);
                // Ids A1 and B2 give A1','B2: only the inner separators are added here, not the
                // outer quotes.
                vm.itemIds = string.Join("','", data?.Select(x => x.ItemId)?.ToList());
                vm.GetAdditems();
                return;
            });
            // Tapping outside does nothing, so the popup closes only through CloseClicked,
            // CloseOnResize or a display change.
            CanBeDismissedByTappingOutsideOfPopup = false;
            vm.OpenView = 2;
            // Unsubscribed again in the handler itself and in CloseClicked.
            DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
            PopupSize();
            Opened += OnOpened;
            Closed += OnClosed;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "AddItemOrderGuidePopup", "Constructor", "");
        }

    }
    /// <summary>
    /// Undoes the setup from the constructor and OnOpened, and clears and nulls the view model's
    /// item list so it is not kept after closing.
    /// </summary>
    protected void OnClosed(object? sender, CommunityToolkit.Maui.Core.PopupClosedEventArgs args)
    {
        try
        {
            // Removes the command added in OnOpened.
            addItemDataGrid.Commands.Clear();
            Opened -= OnOpened;
            Closed -= OnClosed;
            BindingContext = null;
            if (vm.OrderGuideAddItems != null)
            {
                vm.OrderGuideAddItems.Clear();
                vm.OrderGuideAddItems = null;
            }
            addItemDataGrid.ItemsSource = null;
            addItemDataGrid.Columns.Clear();
            addItemDataGrid = null;
            dynamicGrid = null;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    protected void OnOpened(object? sender, CommunityToolkit.Maui.Core.PopupOpenedEventArgs args)
    {
        addItemDataGrid.Commands.Add(new OrderGuideLMCOGAddItemsCommand());
    }
    protected override void OnParentSet()
    {
        base.OnParentSet();
        try
        {
            // Columns are built only once the popup is attached to a parent.
            if (Parent != null)
            {
                // The busy flag is set before the 30 ms delay and cleared after DataGridInit, so
                // it stays on while the columns are built.
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch((async () =>
                {
                    vm.IsActivityInProgres = true;
                    await Task.Delay(30);
                    DataGridInit();
                    vm.IsActivityInProgres = false;
                    return;
                }));
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private void Current_MainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {
        // Unsubscribing before closing makes sure a burst of display changes triggers Close only
        // once.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            Close("OnlyClose");
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    #endregion
    #region Method
    /// <summary>
    /// Every platform uses the global popup size. iOS also anchors the popup to the top-left, and
    /// every platform except WinUI stretches the grid to the popup width.
    /// </summary>
    private void PopupSize()
    {
        var popupSize = Radius360XGlobal.PopupSize;
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            AddItemOrderGuidePopUpSize.Size = popupSize;
        }
        else if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            AddItemOrderGuidePopUpSize.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
            AddItemOrderGuidePopUpSize.VerticalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
            AddItemOrderGuidePopUpSize.Size = popupSize;
            addItemDataGrid.WidthRequest = popupSize.Width;
        }
        else
        {
            AddItemOrderGuidePopUpSize.Size = popupSize;
            addItemDataGrid.WidthRequest = popupSize.Width;
        }
    }
    /// <summary>
    /// Loads the column definitions for OrderGuide/AddItemGrid and derives the filter list from
    /// them. It selects the first filter only when the list is non-empty, then hands the columns to
    /// DynamicGrid to build the grid.
    /// </summary>
    private void DataGridInit()
    {
        try
        {
            vm.AddItemGridPropertyList = new ObservableCollection<MasterGridCustom>(Radius360XGlobal.GetGridPropertyList("OrderGuide", "AddItemGrid"));
            vm.GridFilterList = vm.GetGridFilterList(vm.AddItemGridPropertyList.ToList());
            if (vm.GridFilterList != null && vm.GridFilterList.Count > 0)
            {
                vm.GridFilter = vm.GridFilterList?.FirstOrDefault();
            }
            dynamicGrid.SetGridColumn(addItemDataGrid, vm.AddItemGridPropertyList.ToList());
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    #region Click Events
    private void CloseClicked(object sender, EventArgs e)
    {
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        if (vm.IsDropDownClose)
        {
            vm.IsDropDownClose = false;
        }
        // Uses the same OnlyClose result as a display change, while CloseOnResize passes
        // CloseOnResize so the caller can tell the two apart.
        Close("OnlyClose");
    }
    /// <summary>
    /// Saves the checked items to the customer's order guide and closes the popup.
    /// </summary>
    private void Button_Clicked(object sender, EventArgs e)
    {
        SaveClicked();
    }
    public void CloseOnResize()
    {
        if (vm.IsDropDownClose)
        {
            vm.IsDropDownClose = false;
        }
        if (vm != null)
        {
            Close("CloseOnResize");
        }
    }
    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // IsVisibleBackdrop acts as the toolbar's open/closed state, so this button toggles
            // it.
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
            BaseViewModel.AppErrorLogs(ex, nameof(AddItemOrderGuidePopUp), MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // A tap on the backdrop only closes the toolbar and never opens it.
            if (vm.IsVisibleBackdrop)
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(AddItemOrderGuidePopUp), MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private async Task OpenToolbar()
    {
        try
        {
            // The flag is set before the fade starts, so the backdrop is shown while it animates
            // in. It accepts input only after both animations complete.
            vm.IsVisibleBackdrop = true;
            await Task.WhenAll(Backdrop.FadeTo(1, duration),
                    ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn));
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(AddItemOrderGuidePopUp), MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private async Task CloseToolbar()
    {
        try
        {
            // Making the backdrop input-transparent first lets taps pass through during the
            // fade-out. The flag is cleared only after both animations finish.
            Backdrop.InputTransparent = true;
            await Task.WhenAll(Backdrop.FadeTo(0, duration),
                ButtonsPopUp.TranslateTo(0, 0, duration, Easing.CubicOut));
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(AddItemOrderGuidePopUp), MethodBase.GetCurrentMethod().Name, "");
        }
    }
    #endregion
    #endregion

}
