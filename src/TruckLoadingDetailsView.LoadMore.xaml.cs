/*
 * Adds a grid command that loads the next page of order details when the grid asks for more rows.
 * It also adds two helpers that show or hide a backdrop overlay by setting both the view model
 * flag and the overlay's input handling. Each catches its own errors and logs them through
 * BaseViewModel.
 */
using System.Reflection;
using BelraTro.CustomControls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro;
public partial class TruckLoadingDetailsView : MasterContentPage
{

    private class LMTodaysOrderForDeliveryDetails : DataGridCommand
    {
        /// <summary>
        /// Registering under the LoadMoreItems id makes the grid run this command when it requests
        /// more rows.
        /// </summary>
        public LMTodaysOrderForDeliveryDetails() => Id = DataGridCommandId.LoadMoreItems;
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public async override void Execute(object parameter)
        {
            try
            {
                var viewModel = Owner.BindingContext as TruckLoadingDetailsViewModel;
                // Returns before showing the indicator when the grid passes no context or the view
                // model reports no further items.
                if (parameter == null || !viewModel.itemLoadMoreItem) return;
                ((LoadOnDemandContext)parameter).ShowLoadOnDemandLoadingIndicator();
                await Task.Delay(300);
                viewModel.GetMoreItems(viewModel.OrderDetailsList);
                ((LoadOnDemandContext)parameter).HideLoadOnDemandLoadingIndicator();
            }
            catch (Exception ex) { BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name); }

        }
    }
    async Task HideBackdrop()
    {
        try
        {
            // An input-transparent backdrop lets taps reach the controls beneath it; with no
            // await, this method completes synchronously.
            this.Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        { BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name); }
    }
    async Task ShowBackdrop()
    {
        try
        {
            vm.IsVisibleBackdrop = true;
            this.Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        { BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name); }
        
    }
}
