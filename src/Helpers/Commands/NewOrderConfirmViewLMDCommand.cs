/*
 * Serves the grid's load-on-demand request on the new order confirmation screen by appending more
 * rows to NewOrderConfirmViewModel.SalesOrderList while the grid's loading indicator is visible.
 */
using System.Reflection;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class NewOrderConfirmViewLMDCommand : DataGridCommand
    {
        public NewOrderConfirmViewLMDCommand()
        {
            // The grid picks this command by its LoadOnDemand id.
            this.Id = DataGridCommandId.LoadOnDemand;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public async override void Execute(object parameter)
        {
            try
            {
                var viewModel = this.Owner.BindingContext as NewOrderConfirmViewModel;
                if (parameter != null && viewModel.itemLoadMoreItem)
                {
                    var context = (Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter;
                    context.ShowLoadOnDemandLoadingIndicator();

                    // This pause is 100 ms, shorter than the 300 ms used by the order guide and
                    // top-selling commands, and it comes before GetMoreItems runs.
                    await Task.Delay(100);

                    viewModel.GetMoreItems(viewModel.SalesOrderList);

                    context.HideLoadOnDemandLoadingIndicator();
                }
            }
            catch (Exception ex)
            {
                // Because Execute is async void, any exception, including a failed cast or load,
                // is logged here with the names from MethodBase.GetCurrentMethod.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
}
