/*
 * Shows one order item in a popup with a data grid. The constructor sizes the popup, wraps the
 * item in a view model bound to both popup and grid, calls SetDynamicProperty, then sets the
 * grid's columns from the view model's property list.
 */
using Microsoft.Maui.Devices;
using System;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.PopUpPages;

public partial class ProductDescriptionPopup : CommunityToolkit.Maui.Views.Popup
{
    NewOrderPopupViewModel vm;

    public ProductDescriptionPopup(NewOrderGridProperty item)
    {
        InitializeComponent();
        Size = Radius360XGlobal.GetPopupSize();
        if (DeviceInfo.Platform == DevicePlatform.Android)
            itemDataGrid.WidthRequest = Size.Width-10;
        vm = new NewOrderPopupViewModel(item);
        BindingContext = vm;
        itemDataGrid.BindingContext = vm;
        vm.SetDynamicProperty("Item", "ItemGrid", "");
        DataGridInit();
    }

    private void DataGridInit()
    {
        try
        {
            vm.objRadius360XQuery.SetGridColumn(itemDataGrid, vm.GridPropertyList);
        }
        catch (Exception ex)
        {
            // A column setup failure is logged with class and method names instead of thrown, so
            // the popup still opens.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    private async void CloseClicked(object sender, EventArgs e)
    {
        Close();
    }
}
