/*
 * A popup that lists transfer items from a TruckLoadingViewModel in a data grid, lets the user
 * pick a shipping method and runs the view model's transfer. The constructor builds the grid
 * columns from the view model's popup column list and queues loading of shipping methods. Opening
 * the popup attaches a load-more command to the grid, and closing it tears down handlers, bindings
 * and the grid. Both buttons collapse the ship-method dropdown before acting.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.Models;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Controls;
using LayoutAlignment = Microsoft.Maui.Primitives.LayoutAlignment;

namespace BelraTro.PopUpPages;

public partial class TransferPopup : Popup
{
    TruckLoadingViewModel vm;
    DynamicGrid dynamicGrid;
    public TransferPopup(TruckLoadingViewModel vm)
	{
        InitializeComponent();
        dynamicGrid = new DynamicGrid();
        BindingContext = this.vm = vm;
        transferPopupDataGrid.BindingContext = vm;
        dynamicGrid.SetGridColumn(transferPopupDataGrid, new List<MasterGridCustom>(vm.GridPropertyListPopUp), null, null);
        PopupSize();
        // ShippingMethod is queued on the UI dispatcher, so it runs after the constructor returns
        // rather than inside it.
        Application.Current.Dispatcher.Dispatch(() =>
        {
            vm.ShippingMethod();
        });
        this.Opened += OnOpened;
        this.Closed += OnClosed;


        
    }

    

    private void PopupSize()
    {
        var screenSize = Radius360XGlobal.PopupSize;
        // Both branches use the same global popup size; only non-desktop idioms also align the
        // popup to the start edge.
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
        {
            transferPopup.Size = screenSize;
        }
        else
        {
            transferPopup.Size = screenSize;
            transferPopup.HorizontalOptions = LayoutAlignment.Start;
        }
    }
    void CloseClicked(object sender, EventArgs e)
    {
        if (shipMethod.IsDropDownOpen == true)
        {
            shipMethod.IsDropDownOpen = false;
        }
        Close();
    }
    private async void Button_Clicked(object sender, EventArgs e)
    {
        if (shipMethod.IsDropDownOpen == true)
        {
            shipMethod.IsDropDownOpen = false;
        }
        // The popup closes only when Transfer reports success; on false it stays open with its
        // current entries.
        if (await vm.Transfer())
        {
            Close();
        }
    }
    
    /// <summary>
    /// Clears the grid's commands, columns, children, bindings and handler and nulls vm and the
    /// grid field, so nothing in this popup can touch the grid afterwards.
    /// </summary>
    protected void OnClosed(object sender, CommunityToolkit.Maui.Core.PopupClosedEventArgs args)
    {
        dynamicGrid = null;
        vm = null;
        transferPopupDataGrid.Commands.Clear();
        this.Opened -= OnOpened;
        this.Closed -= OnClosed;
        BindingContext = null;
        transferPopupDataGrid.BindingContext = null;
        transferPopupDataGrid.ItemsSource = null;
        transferPopupDataGrid.Columns.Clear();
        transferPopupDataGrid.Children.Clear();
        transferPopupDataGrid.Handler?.DisconnectHandler();
        transferPopupDataGrid = null;
    }

    /// <summary>
    /// The load-more command is added on each open and removed again when OnClosed clears the
    /// commands.
    /// </summary>
    protected void OnOpened(object sender, CommunityToolkit.Maui.Core.PopupOpenedEventArgs args)
    {
        transferPopupDataGrid.Commands.Add(new LMTransferPopup());
        
    }
    class LMTransferPopup : DataGridCommand
    {
        public LMTransferPopup()
        {
            this.Id = DataGridCommandId.LoadMoreData;
        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Loads more only when a load context is passed and the view model's trfitemLoadMoreItem
        /// flag is set. The loading indicator stays up for the 300 ms delay and the GetMoreTrfItems
        /// call. Any exception is logged with this class and method name.
        /// </summary>
        public async override void Execute(object parameter)
        {
           try
            {
                var viewModel = Owner.BindingContext as TruckLoadingViewModel;
                if (parameter != null && viewModel.trfitemLoadMoreItem)
                {

                    (parameter as LoadOnDemandContext).ShowLoadOnDemandLoadingIndicator();
                    await Task.Delay(300);
                    viewModel.GetMoreTrfItems(viewModel.OrderTrfList);
                    (parameter as LoadOnDemandContext).HideLoadOnDemandLoadingIndicator();

                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            }
        }

    }
    /// <summary>
    /// Returns early once OnClosed has set vm to null, so calling it on a closed popup does
    /// nothing.
    /// </summary>
    public void CloseOnResize()
    {
        try
        {
            if (vm == null)
            {
                return;
            }
            if (shipMethod.IsDropDownOpen)
            {
                shipMethod.IsDropDownOpen = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            
            
        }
    }
}
