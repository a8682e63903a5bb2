/*
 * Handles the items grid's load-on-demand request. When the grid's binding context is an
 * ItemsViewModel that still has more to load, it shows the loading indicator, waits 300 ms, passes
 * ItemListNew to GetMoreItems and hides the indicator again. Any other binding context, a null
 * parameter or a false itemLoadMoreItem flag does nothing, and exceptions are logged.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro
{
    public class ItemViewLoadMoreDataCommand : DataGridCommand
    {
        public ItemViewLoadMoreDataCommand()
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
                ItemsViewModel itemsViewModel = Owner.BindingContext as ItemsViewModel;

                // A binding context of another type makes the cast null, and the command then ends
                // quietly.
                if (itemsViewModel != null)
                {
                    if (parameter == null || !itemsViewModel.itemLoadMoreItem)
                    {
                        return;
                    }
                    (parameter as Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext).ShowLoadOnDemandLoadingIndicator();

                    // Pausing lets the loading indicator appear before the load call runs.
                    await Task.Delay(300);

                    // The indicator is hidden only when this call returns normally. If it throws,
                    // control jumps straight to the catch.
                    itemsViewModel.GetMoreItems(itemsViewModel.ItemListNew);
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
