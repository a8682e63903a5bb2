/*
 * Serves the data grid's load-more-data request on the inventory view. The grid's binding context
 * is read as InventoryViewModel. When itemLoadMoreItem is set, the indicator is shown, a 100 ms
 * await runs, GetMoreItems extends InventoryList, and the indicator is hidden.
 */
using System;

using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class InventoryViewLMDCommand : DataGridCommand
    {
        public InventoryViewLMDCommand()
        {
            // The LoadMoreData id makes the grid route its load-on-demand request to this command.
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
                var viewModel = this.Owner.BindingContext as ViewModels.InventoryViewModel;
                // The view model flag, not CanExecute, decides whether another page is fetched.
                if (parameter != null && viewModel.itemLoadMoreItem)
                {
                    (parameter as Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext).ShowLoadOnDemandLoadingIndicator();
                    await System.Threading.Tasks.Task.Delay(100);
                    viewModel.GetMoreItems(viewModel.InventoryList);
                    (parameter as Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext).HideLoadOnDemandLoadingIndicator();
                }
            }
            catch (Exception Exc)
            {
                // Logging here keeps a failure from escaping the async void method.
                BaseViewModel.AppErrorLogs(Exc, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
            System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
