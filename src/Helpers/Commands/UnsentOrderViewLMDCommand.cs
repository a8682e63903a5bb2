/*
 * A load-on-demand command for the unsent order grid. It shows the grid's indicator, pauses 100
 * ms, has UnsetOrderViewModel append to UnsentOrderList, then hides the indicator.
 */
using System.Reflection;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Helpers.Commands
{
    public class UnsentOrderViewLMDCommand : DataGridCommand
    {
        public UnsentOrderViewLMDCommand()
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
                var viewModel = this.Owner.BindingContext as UnsetOrderViewModel;
                // The view model's itemLoadMoreItem flag decides whether more rows are fetched;
                // when it is false, Execute returns without doing anything.
                if (parameter != null && viewModel.itemLoadMoreItem)
                {
                    var context = (Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter;
                    context.ShowLoadOnDemandLoadingIndicator();

                    await Task.Delay(100);

                    viewModel.GetMoreItems(viewModel.UnsentOrderList);

                    // If GetMoreItems throws, control jumps to the catch and this hide call is
                    // skipped.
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
