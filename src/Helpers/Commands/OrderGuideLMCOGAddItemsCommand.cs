/*
 * A load-on-demand handler for the order guide add-items grid, whose binding context is
 * OGViewModel; it pages more entries into OrderGuideAddItems.
 */
using System.Reflection;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class OrderGuideLMCOGAddItemsCommand : DataGridCommand
    {
        public OrderGuideLMCOGAddItemsCommand()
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
                // OGViewModel keeps a separate flag for each grid. This command reads
                // aitemLoadMoreItem, while the customer and customer order guide commands read
                // itemLoadMoreItem and oitemLoadMoreItem, so each list stops paging on its own.
                if (parameter != null && viewModel.aitemLoadMoreItem)
                {
                    var context = (Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter;
                    context.ShowLoadOnDemandLoadingIndicator();

                    await Task.Delay(300);

                    viewModel.GetLoadMoreOGAddItems(viewModel.OrderGuideAddItems);

                    // Runs after the load returns, so the indicator covers both the 300 ms pause
                    // and the append.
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
