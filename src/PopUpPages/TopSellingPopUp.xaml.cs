/*
 * Code-behind for a popup with two data grids: a top-selling list and an order-details grid, both
 * driven by one shared view model. The constructor binds the grids, builds their columns from the
 * view model's property lists, sizes the popup and subscribes to its open and close events. On
 * open, grid commands are attached according to the popup title; on close they are removed and the
 * lists, columns and grid references are cleared. Selecting a row in any mode other than "Summary"
 * loads order details and sizes the details area from the stored popup size.
 */
using System.Reflection;
using CommunityToolkit.Maui.Views;
using BelraTro.Helpers.Commands;
using BelraTro.Models;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.PopUpPages;

public partial class TopSellingPopUp : Popup
{
    TopSellingViewModel vm;
    DynamicGrid dynamicGrid;
    public TopSellingPopUp(TopSellingViewModel vm)
	{
        InitializeComponent();
        dynamicGrid = new DynamicGrid();
        // The view model is kept in a field because the event handlers below read its title, lists
        // and commands.
        BindingContext = this.vm = vm;
        itemSalesOrderDataGrid.BindingContext = vm;
        itemDataGrid.ItemsSource = this.vm.TopSellingPopupList;
        // Order details start hidden until a row is selected.
        this.vm.IsVisibleOrderDetails = false;
        // The spread expression passes a new collection built from the view model's list, so the
        // grid receives its own copy of the column definitions.
        dynamicGrid.SetGridColumn(itemDataGrid, [.. vm.GridPropertyListPopUp]);
        dynamicGrid.SetGridColumn(itemSalesOrderDataGrid, [.. vm.GridPropertySODListPopUp]);
        Radius360XGlobal.SetPopupSize(TopSellingPopUpSize,EnumPopupSize.Large);
        // Both handlers are unsubscribed in OnClosed, so each instance subscribes once for its
        // lifetime.
        Opened += OnOpened;
        Closed += OnClosed;
    }
    protected void OnClosed(object sender, CommunityToolkit.Maui.Core.PopupClosedEventArgs args)
    {
        try
        {
            // Commands are cleared before the grids are detached and set to null, since later
            // steps drop the grid references.
            itemDataGrid.Commands.Clear();
            itemSalesOrderDataGrid.Commands.Clear();
            Opened -= OnOpened;
            Closed -= OnClosed;
            BindingContext = null;
            // Each list is emptied before its reference is nulled; a null check is needed because
            // either list may never have been filled.
            if (vm.TopSellingPopupList != null)
            {
                vm.TopSellingPopupList.Clear();
                vm.TopSellingPopupList = null;
            }

            if (vm.TopSellingOrderDetailsPopupList != null)
            {
                vm.TopSellingOrderDetailsPopupList.Clear();
                vm.TopSellingOrderDetailsPopupList = null;
            }
            itemSalesOrderDataGrid.ItemsSource = null;
            itemSalesOrderDataGrid.Columns.Clear();
            itemSalesOrderDataGrid = null;
            itemDataGrid.ItemsSource = null;
            itemDataGrid.Columns.Clear();
            itemDataGrid = null;
            dynamicGrid = null;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    protected void OnOpened(object sender, CommunityToolkit.Maui.Core.PopupOpenedEventArgs args)
    {
        try
        {
            // "Summary" attaches only the per-customer command to the item grid; every other title
            // attaches the by-sales-order command there and a detail command to the order grid.
            if (vm.PopupTitle == "Summary")
            {
                itemDataGrid.Commands.Add(new LMTopSellingItemsByCustomerCommand());
            }
            else
            {
                itemDataGrid.Commands.Add(new LMTopSellingItemBySalesOrder());
                itemSalesOrderDataGrid.Commands.Add(new LMTopSellingItemsBySalesOrderDetailCommand());
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    private void PopupSize()
    {
    }

    /// <summary>
    /// The result string lets the caller tell this close apart from "CloseOnResize".
    /// </summary>
    private void CloseClicked(object sender, EventArgs e)
    {
        Close("OnlyClose");
    }

    private void itemDataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
        try
        {
            if (vm.PopupTitle != "Summary")
            {
                var deviceType = DeviceInfo.Current.Idiom;
                var orientation = DeviceDisplay.MainDisplayInfo.Orientation;
                var PopupSize = Radius360XGlobal.PopupSize;
                // The first added row is cast; it is null when nothing was added or the row is
                // another type, and then no details are loaded, though the sizes below are still
                // set.
                vm.SalesOrder = e.AddedItems?.FirstOrDefault() as TopSellingGridProperty;
                if (vm.SalesOrder != null)
                {
                    vm.SalesOrderDetailsCommand.Execute(itemSalesOrderDataGrid);
                }
                // On desktop, width bands give fixed sizes: a 950-wide popup gets 850 by 500, and
                // an 800-wide one gets 650 by its height minus 60. Widths under 500 or over 1200
                // fall through to width minus 50, so 1300 gives 1250.
                if (deviceType == DeviceIdiom.Desktop)
                {
                    if (PopupSize.Width >= 1001 && PopupSize.Width <= 1200)
                    {
                        vm.ODPopupWidth = 950;
                        vm.ODPopupHeight = 500;
                    }
                    else if (PopupSize.Width >= 901 && PopupSize.Width <= 1000)
                    {
                        vm.ODPopupWidth = 850;
                        vm.ODPopupHeight = 500;
                    }
                    else if (PopupSize.Width >= 701 && PopupSize.Width <= 900)
                    {
                        vm.ODPopupWidth = 650;
                        vm.ODPopupHeight = PopupSize.Height - 60;
                    }
                    else if (PopupSize.Width >= 500 && PopupSize.Width <= 700)
                    {
                        vm.ODPopupWidth = 450;
                        vm.ODPopupHeight = PopupSize.Height - 60;
                    }
                    else
                    {
                        vm.ODPopupWidth = PopupSize.Width - 50;
                        vm.ODPopupHeight = PopupSize.Height - 60;
                    }
                }
                else if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    // Phones and tablets use a margin from the popup width: 30 on Android, 80 on
                    // iOS.
                    vm.ODPopupWidth = PopupSize.Width - 30;
                    vm.ODPopupHeight = PopupSize.Height - 60;
                }
                else if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    vm.ODPopupWidth = PopupSize.Width - 80;
                    vm.ODPopupHeight = PopupSize.Height - 60;
                }
                else
                {
                    vm.ODPopupWidth = PopupSize.Width - 30;
                    vm.ODPopupHeight = 500;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Closes only while a view model is set, returning "CloseOnResize" as the result.
    /// </summary>
    public void CloseOnResize()
    {
        if (vm != null)
            Close("CloseOnResize");

    }
}
