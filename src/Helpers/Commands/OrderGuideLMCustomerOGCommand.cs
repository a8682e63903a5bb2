/*
 * A grid command that loads more customer order guides into OGViewModel.OrderGuides on demand,
 * showing the grid's loading indicator around the call.
 */
using System.Reflection;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class OrderGuideLMCustomerOGCommand : DataGridCommand
    {
        public OrderGuideLMCustomerOGCommand()
        {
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
                var viewModel = this.Owner.BindingContext as OGViewModel;
                // oitemLoadMoreItem controls this grid only, and a null parameter or a false flag
                // leaves the request with no effect.
                if (parameter != null && viewModel.oitemLoadMoreItem)
                {
                    var context = (Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter;
                    context.ShowLoadOnDemandLoadingIndicator();

                    await Task.Delay(300);

                    viewModel.GetMoreCustomerOrderGuides(viewModel.OrderGuides);

                    context.HideLoadOnDemandLoadingIndicator();
                }
            }
            catch (Exception ex)
            {
                // Failures are caught here because Execute is async void, and the log entry
                // carries the type and method names that MethodBase.GetCurrentMethod returns.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
}
