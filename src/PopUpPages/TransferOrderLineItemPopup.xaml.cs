/*
 * Shows a popup with a data grid of transfer order line items, bound to the given view model and
 * with columns built from that view model's property list. Opening the popup attaches a load-more
 * command that fetches further rows on demand. Closing it removes that command, unhooks both event
 * handlers, and clears the grid's bindings, columns and children.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;
using static Microsoft.Maui.ApplicationModel.Permissions;
namespace BelraTro.PopUpPages;

public partial class TransferOrderLineItemPopup : Popup
{
    private TransferViewModel? vm;
    private DynamicGrid dynamicGrid;
    public TransferOrderLineItemPopup(TransferViewModel vm)
    {
        InitializeComponent();
        dynamicGrid = new DynamicGrid();
        // The popup and the grid share one view model, which the nested command later reads back
        // through the grid's BindingContext.
        BindingContext = this.vm = vm;
        itemDataGrid.BindingContext = this.vm;
        this.Opened += OnOpened; 
        this.Closed += OnClosed;
        vm.SetViewDynamicProperty();
        PopupSize();
        DataGridInit();
    }
    protected void OnClosed(object? sender, PopupClosedEventArgs args)
    {
        dynamicGrid = null;
        vm = null;
        // Removes the load-more command added in OnOpened before the grid's bindings and columns
        // are cleared.
        itemDataGrid.Commands.Clear();
        this.Opened -= OnOpened;
        this.Closed -= OnClosed;
        BindingContext = null;
        itemDataGrid.BindingContext = null;
        itemDataGrid.ItemsSource = null;
        itemDataGrid.Columns.Clear();
        itemDataGrid.Children.Clear();
        itemDataGrid.Handler?.DisconnectHandler();
        itemDataGrid = null;
        
    }
    protected void OnOpened(object? sender, PopupOpenedEventArgs args)
    {
        // The grid runs this command when it asks for more data, with a load-on-demand context as
        // the parameter.
        itemDataGrid.Commands.Add(new LMTransferLineItem());
    }
    private void DataGridInit()
    {
        try
        {
            dynamicGrid.SetGridColumn(itemDataGrid, vm.OrderDetailsPropertyList);
        }
        catch (Exception ex)
        {
            // Column setup errors are logged and not rethrown, so the constructor still completes.
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    private void PopupSize()
    {
        var size = Radius360XGlobal.PopupSize;
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
        {
            this.transferOrderLineItemPopup.Size = size;
        }
        else
        {
            this.transferOrderLineItemPopup.Size = size;
        }
    }
    private void CloseClicked(object sender, EventArgs e)
    {
        Close();
    }
    class LMTransferLineItem : DataGridCommand
    {
        public LMTransferLineItem()
        {
            // This Id ties the command to the grid's load-more-data action.
            Id = DataGridCommandId.LoadMoreData;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override async void Execute(object? parameter)
        {
            try
            {
                var viewModel = (Owner.BindingContext as TransferViewModel);
                // Stops when the grid passed no context or the view model's pItemLoadMoreItem flag
                // is false.
                if (parameter == null || !viewModel.pItemLoadMoreItem)
                {
                    return;
                }
                var args = (LoadOnDemandContext)parameter;
                args.ShowLoadOnDemandLoadingIndicator();
                // A short pause keeps the loading indicator visible before the next batch is
                // requested for TrfOrderDetails.
                await Task.Delay(300);
                viewModel.GetMoreTansferLineItems(viewModel.TrfOrderDetails);
                args.HideLoadOnDemandLoadingIndicator();
            }
            catch (Exception ex)
            {
                // Execute is async void, so an exception would not reach a caller; it is logged
                // here instead.
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
           
        }
    }
}
