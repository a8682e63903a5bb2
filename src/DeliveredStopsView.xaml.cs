/*
 * Shows delivered stops in a Telerik data grid whose columns are built from the view model's
 * property list when the page is constructed, and reloads the data each time the page appears.
 * Selecting a row navigates through Shell to an invoice page, and a client option flag decides
 * which page. The selection handler is attached on appearing and detached on disappearing. A
 * nested load-on-demand command asks the view model for more rows while it reports that more are
 * available.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using BelraTro.Models;
using BelraTro.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro;

public partial class DeliveredStopsView :  CustomControls.MasterContentPage
{
    DeliveredStopsViewModel vm;
    DynamicGrid dynamicGrid;

    public DeliveredStopsView()
	{
		InitializeComponent();
        dynamicGrid = new DynamicGrid();
        // The view model must be assigned before DataGridInit, which reads vm.GridPropertyList;
        // otherwise the read throws, and the catch only logs it, leaving the grid without columns.
        BindingContext = vm = new DeliveredStopsViewModel();
        DataGridInit();        
    }   
      
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // This is paired with the removal in OnDisappearing, so each appearance adds exactly
            // one handler and one selection navigates only once.
            itemDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;

           var columns = itemDataGrid?.Columns;

            // Columns are stretched to fill the width only on the desktop idiom; on other idioms
            // they keep their existing size mode.
            if (columns != null && columns.Count > 0 && DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
            {
                foreach (var column in columns)
                {
                    column.SizeMode = Telerik.Maui.Controls.Compatibility.DataGrid.DataGridColumnSizeMode.Stretch;
                }
            }

             
            // The reload is queued on the dispatcher, so it runs after OnAppearing returns rather
            // than inside it.
            _ = Application.Current.Dispatcher.Dispatch(() =>
            {
                vm.ReloadData();
            });
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        itemDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
    }

    void DataGridInit()
    {
        try
        {
            // The "RowColorAlert" style selector must exist in the page resources; a missing key
            // throws here and is only logged.
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList,null,(Telerik.Maui.Controls.Compatibility.DataGrid.DataGridStyleSelector)Resources["RowColorAlert"]);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }



    class LMDeliveredStops : DataGridCommand
    {
        public LMDeliveredStops()
        {
            // The LoadOnDemand id makes the grid send its load-more requests to this command.
            Id = DataGridCommandId.LoadOnDemand;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public async override void Execute(object parameter)
        {
            try
            {
                var viewModel = Owner.BindingContext as DeliveredStopsViewModel;
                // Stops when no load-on-demand context is passed or when the view model says there
                // are no more items to fetch.
                if (parameter is null || viewModel.itemLoadMoreItem == false)
                {
                    return;
                }

                ((Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter).ShowLoadOnDemandLoadingIndicator();
                // The indicator stays visible for at least 300 ms before GetMoreItems appends rows
                // to DeliveredStops.
                await Task.Delay(300);
                viewModel.GetMoreItems(viewModel.DeliveredStops);
                ((Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter).HideLoadOnDemandLoadingIndicator();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    private void ItemDataGrid_SelectionChanged(object sender, Telerik.Maui.Controls.Compatibility.DataGrid.DataGridSelectionChangedEventArgs e)
    {
        try
        {
            _ = Application.Current.Dispatcher.Dispatch(async () =>
            {
                try
                {
                // Only the first newly selected row is used; a deselection with no added items
                // does nothing.
                if (e.AddedItems?.FirstOrDefault() is StopsGridProperty griP)
                {
                    // The busy flag is also cleared in the catch below, so a failed navigation
                    // does not leave it set.
                    IsActivityInProgres = true;
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_PDF))
                    {
                        await Task.Delay(100);
                        // This route receives the whole row object under "Deo", while the other
                        // route gets only its InvoiceId.
                        var par = new Dictionary<string, object>{
                                { "Deo", griP }
                            };
                        await Shell.Current.GoToAsync(nameof(InvoiceFormView), par);
                    }
                    else
                    {
                        var par = new Dictionary<string, object>{
                                { "InvoiceId", griP.InvoiceId }
                            };
                        await Shell.Current.GoToAsync(nameof(InvoicePdfView), par);
                    }

                    IsActivityInProgres = false;
                }
                }
                catch (Exception ex)
                {
                    IsActivityInProgres = false;
                    BaseViewModel.AppErrorLogs(ex, nameof(DeliveredStopsView), nameof(ItemDataGrid_SelectionChanged), "");
                }
            });


          
        }
        catch (Exception ex)
        {
            vm.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

}
