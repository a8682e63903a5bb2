/*
 * Code-behind for a popup that shows a data grid. The constructor makes a view model, uses it as
 * the binding context, builds the grid's columns from that view model's property list, then sizes
 * the popup and grid from one shared global size. The display-change handler and both click
 * handlers detach the display-change handler and then close with the result "OnlyClose".
 * CloseOnResize closes with "CloseOnResize" instead, so the caller can tell the two cases apart.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Platform;
using BelraTro.Models;
using System.Reflection;
namespace BelraTro.PopUpPages;

public partial class AdvancePopup : Popup
{
	AdvancePopupViewModel vm;

    public AdvancePopup()
	{
		InitializeComponent();
        // vm must be assigned here, before DataGridInit runs, because DataGridInit reads vm's
        // property list.
        BindingContext = vm = new AdvancePopupViewModel();
        DataGridInit();
        PopupSize();
	}
    private void Current_MainDisplayInfoChanged(object sender, Microsoft.Maui.Devices.DisplayInfoChangedEventArgs e)
    {
        Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            Close("OnlyClose");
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
            // A failure here is logged, not rethrown, so the popup still opens even if its columns
            // are not set up.
            vm.objRadius360XQuery.SetGridColumn(itemDataGrid, vm.GridPropertyList.ToList());
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private void PopupSize()
    {
        var size = Radius360XGlobal.PopupSize;
        AdvancePopupSize.Size = size;
        // The grid's width follows the popup's width.
        itemDataGrid.WidthRequest = size.Width;
    }

    private void itemDataGrid_LoadOnDemand(object sender, Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandEventArgs e)
    {

    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            Close("OnlyClose");
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            Close("OnlyClose");
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    public void CloseOnResize()
    {
        // Closing is skipped while vm is null.
        if (vm != null)
        {
            Close("CloseOnResize");
        }
    }
}
