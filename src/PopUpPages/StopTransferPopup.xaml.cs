/*
 * Shows a popup whose data grid lists transfer items from a shared StopsViewModel, which serves as
 * both the popup's and the grid's binding context. The constructor builds the grid columns from
 * the view model's popup property list, sizes the popup, and queues the view model's
 * ShippingMethod call to run later on the dispatcher. Each open adds a load-more command that
 * pulls further items through the view model. Closing removes that command, unsubscribes the open
 * and close handlers, and releases the view model and grid references.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using BelraTro.Models;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.PopUpPages;

public partial class StopTransferPopup : Popup
{
    private StopsViewModel vm;
    DynamicGrid dynamicGrid;

    public StopTransferPopup(StopsViewModel vm)
    {
        // InitializeComponent must run first, because transferPopupDataGrid and stopTransferPopup
        // do not exist until it does.
        InitializeComponent();

        dynamicGrid = new DynamicGrid();
        this.Opened += OnOpened;
        this.Closed += OnClosed;
        BindingContext = this.vm = vm;
        transferPopupDataGrid.BindingContext = vm;
        dynamicGrid.SetGridColumn(transferPopupDataGrid, vm.GridPropertyListPopUp.ToList());
        PopupSize();
        Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
        {
            vm.ShippingMethod();
        });
    }

    /// <summary>
    /// After this runs, vm and transferPopupDataGrid are null, so later handlers must check vm
    /// before touching them.
    /// </summary>
    protected void OnClosed(object sender, PopupClosedEventArgs args)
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

    protected void OnOpened(object sender, PopupOpenedEventArgs args)
    {
        // Closing clears Commands, so adding the command on each open leaves one load-more command
        // on the grid.
        transferPopupDataGrid.Commands.Add(new LMStopsTransferPopup());
    }

    #region PopupDataGrid
    void PopupSize()
    {
        Microsoft.Maui.Graphics.Size size = Radius360XGlobal.PopupSize;

        // Both branches use the same size, and on non-desktop devices the popup is also aligned to
        // the start.
        if (Microsoft.Maui.Devices.DeviceInfo.Current.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Desktop)
        {
            stopTransferPopup.Size = size;
        }
        else
        {
            stopTransferPopup.Size = size;
            stopTransferPopup.HorizontalOptions = Microsoft.Maui.Primitives.LayoutAlignment.Start;
        }
    }
    #endregion PopupDataGrid

    #region PopupClickEvents
    /// <summary>
    /// The shipMethods dropdown is closed before the popup itself closes.
    /// </summary>
    private void CloseClicked(object sender, EventArgs e)
    {
        if(shipMethods.IsDropDownOpen)
        {
            shipMethods.IsDropDownOpen = false;
        }
        Close();
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        if (shipMethods.IsDropDownOpen)
        {
            shipMethods.IsDropDownOpen = false;
        }
        // The popup stays open when Transfer returns false, so the user can retry.
        if (await vm.Transfer())
            Close();
    }
   
    #endregion PopupClickEvents

    public void CloseOnResize()
    {
        try
        {
            // The vm check skips the dropdown once OnClosed has run, and any exception is logged
            // rather than thrown.
            if (vm != null && shipMethods.IsDropDownOpen)
            {
                shipMethods.IsDropDownOpen = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    #region DataGridCommand

    /// <summary>
    /// Runs when the grid asks to load more data, and finds the view model through the grid's
    /// BindingContext.
    /// </summary>
    class LMStopsTransferPopup : DataGridCommand
    {
        public LMStopsTransferPopup()
        {
            this.Id = DataGridCommandId.LoadMoreData;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public async override void Execute(object parameter)
        {
            try
            {
                StopsViewModel viewModel = this.Owner.BindingContext as StopsViewModel;
                // Nothing loads without a load-on-demand context or while trfitemLoadMoreItem is
                // false.
                if (parameter == null || viewModel.trfitemLoadMoreItem == false)
                {
                    return;
                }
                else
                {
                    (parameter as LoadOnDemandContext).ShowLoadOnDemandLoadingIndicator();
                    // The loading indicator is shown, then after a 300 ms pause more items are
                    // added to OrderTrfList, and the indicator is hidden.
                    await Task.Delay(300);
                    viewModel.GetMoreTrfItems(viewModel.OrderTrfList);
                    (parameter as LoadOnDemandContext).HideLoadOnDemandLoadingIndicator();

                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    #endregion DataGridCommand
}
