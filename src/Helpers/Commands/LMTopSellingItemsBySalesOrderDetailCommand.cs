/*
 * A load-more handler for a Telerik data grid that lists sales order details for top-selling
 * items. When the grid asks for more data, it shows the grid's loading indicator, waits 300 ms,
 * has TopSellingViewModel append rows to TopSellingOrderDetailsPopupList, then hides the
 * indicator.
 */
using System.Reflection;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class LMTopSellingItemsBySalesOrderDetailCommand : DataGridCommand
    {
        public LMTopSellingItemsBySalesOrderDetailCommand()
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
                var viewModel = this.Owner.BindingContext as TopSellingViewModel;
                // The call needs both a load context and a true isItemCountSODPopUp; without
                // either, the request is ignored and no indicator appears.
                if (parameter != null && viewModel.isItemCountSODPopUp)
                {
                    var context = (Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter;
                    context.ShowLoadOnDemandLoadingIndicator();

                    await Task.Delay(300);

                    viewModel.GetMoreTopSellingItemBySalesOrderDetails(viewModel.TopSellingOrderDetailsPopupList);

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
