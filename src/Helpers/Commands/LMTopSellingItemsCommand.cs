/*
 * Handles the grid's load-more-data request for the top-selling items list, where the grid's
 * binding context is expected to be TopSellingViewModel.
 */
using System.Reflection;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class LMTopSellingItemsCommand : DataGridCommand
    {
        public LMTopSellingItemsCommand()
        {
            // The grid matches commands by Id, and LoadMoreData ties this one to its load-more
            // request.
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
                // Loading goes ahead only while itemLoadMoreItem is true, so the view model
                // decides when paging stops.
                if (parameter != null && viewModel.itemLoadMoreItem)
                {
                    var context = (Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter;
                    context.ShowLoadOnDemandLoadingIndicator();

                    await Task.Delay(300);

                    viewModel.GetMoreTopSellingItems(viewModel.TopSellings);

                    // The indicator is hidden only after GetMoreTopSellingItems returns, so it
                    // stays up through the delay and the load.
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
