/*
 * Handles the new-order grid's load-on-demand request. When the grid's binding context is a
 * NewOrderViewModel that still has more to load, it shows the loading indicator, waits 100 ms,
 * passes SalesOrderList to GetMoreItems and hides the indicator again. Other cases return
 * silently, and exceptions are logged through BaseViewModel.AppErrorLogs.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro
{
    public class NewOrderViewLoadMoreDataCommand : DataGridCommand
    {
        public NewOrderViewLoadMoreDataCommand()
        {
            Id = DataGridCommandId.LoadOnDemand;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override async void Execute(object parameter)
        {
            try
            {
                NewOrderViewModel viewModel = Owner.BindingContext as NewOrderViewModel;

                // A binding context of another type yields null here, and nothing is loaded.
                if (viewModel != null)
                {
                    if (parameter == null || !viewModel.itemLoadMoreItem)
                    {
                        return;
                    }
                    (parameter as Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext).ShowLoadOnDemandLoadingIndicator();

                    // This wait is 100 ms, shorter than the 300 ms used by the item and customer
                    // commands. It gives the indicator time to render before loading.
                    await Task.Delay(100);

                    // If GetMoreItems throws, the hide call below does not run and the catch only
                    // logs the exception.
                    viewModel.GetMoreItems(viewModel.SalesOrderList);
                    (parameter as Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext).HideLoadOnDemandLoadingIndicator();
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
}
