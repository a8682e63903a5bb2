/*
 * Shows a page with a data grid whose columns come from the view model's property list, set once
 * in the constructor and set again through vm.objRadius360XQuery when the page disappears. Each
 * time the page appears, it attaches the view model's selection handler and loads data.
 */
using BelraTro.CustomControls;
using BelraTro.Models;
using BelraTro.ViewModels;
using System.Runtime.CompilerServices;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.Views;

public partial class TableSyncStatusView : MasterContentPage
{
    TableSyncStatusViewModel vm;
    DynamicGrid dynamicGrid;

    public TableSyncStatusView()
	{
        InitializeComponent();

        SyncIconVisibility = false;
        SettingIconVisibility = false;
        dynamicGrid = new DynamicGrid();
        // vm must be assigned here before DataGridInit runs, because column setup reads
        // vm.GridPropertyList.
        BindingContext = vm = new TableSyncStatusViewModel();
        DataGridInit();
    }
    private void DataGridInit()
    {
        dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, null);
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // This pairs with the removal in OnDisappearing, so repeated navigation never stacks
        // duplicate selection handlers.
        itemDataGrid.SelectionChanged += vm.ItemDataGrid_SelectionChanged;
        vm.GetData();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        itemDataGrid.SelectionChanged -= vm.ItemDataGrid_SelectionChanged;
        // Column reset failures are only logged, so leaving the page is not interrupted.
        try
        {
            vm.objRadius360XQuery.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, null);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }

    }
}
