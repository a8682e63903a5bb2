/*
 * Loads more customers into OGViewModel.Customers when the order guide customer grid asks for more
 * rows, showing a loading indicator while they are fetched.
 */
using System.Reflection;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class OrderGuideLMCustomerCommand : DataGridCommand
    {
        public OrderGuideLMCustomerCommand()
        {
            this.Id = DataGridCommandId.LoadOnDemand;
        }

        /// <summary>
        /// Always returns true, so the grid never disables the request; itemLoadMoreItem inside
        /// Execute decides whether anything loads.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public async override void Execute(object parameter)
        {
            try
            {
                var viewModel = this.Owner.BindingContext as OGViewModel;
                if (parameter != null && viewModel.itemLoadMoreItem)
                {
                    var context = (Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter;
                    context.ShowLoadOnDemandLoadingIndicator();

                    // The 300 ms wait keeps the indicator on screen before GetMoreCustomers runs.
                    await Task.Delay(300);

                    viewModel.GetMoreCustomers(viewModel.Customers);

                    context.HideLoadOnDemandLoadingIndicator();
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
}
