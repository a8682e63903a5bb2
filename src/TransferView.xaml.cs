/*
 * Shows transfer rows in a Telerik DataGrid whose columns are built from the view model's property
 * list when the page is constructed. Each time the page appears, it hooks row selection, fixes
 * column widths on desktop, queues a grid reload and adds a load-more command. Picking a row
 * stores it on the view model and opens a line-item popup that shares the same view model. Leaving
 * the page removes the commands and the selection handler, so repeated visits don't stack them.
 */
using System.Reflection;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using BelraTro.CustomControls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro;

public partial class TransferView : MasterContentPage
{
    private TransferViewModel vm;
    DynamicGrid dynamicGrid;
    public TransferView()
    {
        InitializeComponent();

        dynamicGrid = new DynamicGrid();
        // The view model must be assigned before DataGridInit, because column setup reads
        // vm.GridPropertyList.
        this.BindingContext = vm = new TransferViewModel();
        DataGridInit();
    }


    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // This pairs with the removal in OnDisappearing, so each visit leaves one handler
            // attached.
            itemDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;
            var columncount = itemDataGrid.Columns;
            if (columncount != null)
            {
                if (columncount.Count > 0)
                {
                    if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
                    {
                        foreach (var c in columncount)
                        {
                            c.SizeMode = DataGridColumnSizeMode.Fixed;
                        }
                    }
                }
            }

            // The reload is queued on the dispatcher rather than run inline during OnAppearing.
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
            {
                vm.ReloadGrid();
            });

            itemDataGrid.Commands.Add(new LMTransfer());
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Clearing the commands offsets the LMTransfer added on each appearance.
        itemDataGrid.Commands.Clear();
        itemDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
    }

    private void DataGridInit()
    {
        try
        {
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)Resources["RowColorAlert"]);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    private void ItemDataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
        try
        {
            // Only the first newly added item counts, and a change that adds nothing, such as a
            // deselection, opens no popup.
            if (e.AddedItems?.FirstOrDefault() is Models.TransferStopGridProperty obj)
            {
                this.vm.TansferModel = obj;
                this.IsActivityInProgres = true;
                this.ShowPopup(new PopUpPages.TransferOrderLineItemPopup(this.vm));
                // The flag is cleared as soon as ShowPopup returns.
                this.IsActivityInProgres = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(TransferView), MethodBase.GetCurrentMethod().Name);
        }
    }



    /// <summary>
    /// Infinite scrolling functionaility
    /// </summary>
    private class LMTransfer : DataGridCommand
    {

        public LMTransfer()
        {
            // This Id lets the grid call this command for its load-on-demand requests.
            this.Id = DataGridCommandId.LoadMoreItems;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public async override void Execute(object parameter )
        {
            try 
            { 
                TransferViewModel viewModel = this.Owner.BindingContext as TransferViewModel;
                // A null parameter, or itemLoadMoreItem being false, returns before any loading
                // indicator is shown.
                if(parameter == null || !viewModel.itemLoadMoreItem)
                {
                    return;
                }
                
                var context = (LoadOnDemandContext)parameter;
                context.ShowLoadOnDemandLoadingIndicator();
                // The indicator stays visible for 300 ms before GetMoreItems appends to
                // TansferList.
                await Task.Delay(300);
                viewModel.GetMoreItems(viewModel.TansferList);
                context.HideLoadOnDemandLoadingIndicator();
            }
            catch(Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
    }

}
