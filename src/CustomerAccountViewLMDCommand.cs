/*
 * Handles the customer account grid's load-on-demand request. It takes CustomerAccountViewModel
 * from the grid's binding context, shows the grid's loading indicator, waits 300 ms, passes
 * CustomerList to GetMoreItems and then hides the indicator. A null parameter or a false
 * itemLoadMoreItem flag returns without any feedback, and exceptions are logged.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro
{
    public class CustomerAccountViewLMDCommand : DataGridCommand
    {
        public CustomerAccountViewLMDCommand()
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
                CustomerAccountViewModel customerAccountViewModel = Owner.BindingContext as CustomerAccountViewModel;

                if (parameter == null || !customerAccountViewModel.itemLoadMoreItem)
                {
                    return;
                }
                (parameter as Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext).ShowLoadOnDemandLoadingIndicator();

                // The await yields back to the UI, so the indicator is on screen for 300 ms before
                // the load call.
                await Task.Delay(300); 

                // If GetMoreItems throws, the following hide call is skipped and the catch only
                // logs the error.
                customerAccountViewModel.GetMoreItems(customerAccountViewModel.CustomerList);
                (parameter as Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext).HideLoadOnDemandLoadingIndicator();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
}
