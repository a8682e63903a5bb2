/*
 * Supplies the data grid's load-more command for the delivery list: when more rows are requested,
 * it shows the grid's loading indicator, waits briefly, has the bound view model append items to
 * its delivery list, then hides the indicator.
 */
using System.Reflection;
using Microsoft.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;
using BelraTro.CustomControls;

namespace BelraTro.Views;

public partial class DeliveryListView : MasterContentPage
{
    #region Commands

    private class LMDeliveryList : DataGridCommand
    {
        public LMDeliveryList()
        {
            // The LoadMoreData id ties this command to the grid's load-on-demand requests.
            Id = DataGridCommandId.LoadMoreData;
        }

        public override bool CanExecute(object parameter) => true;

        public override async void Execute(object parameter)
        {
            try
            {
                var viewModel = ((BindableObject)Owner).BindingContext as DeliveryListViewModel;
                // Stops when there is no load-on-demand context or the view model's flag does not
                // allow loading more items.
                if (parameter == null || !viewModel.itemLoadMoreItem)
                {
                    return;
                }

                ((LoadOnDemandContext)parameter).ShowLoadOnDemandLoadingIndicator();

                await Task.Delay(300);

                viewModel.GetMoreItems(viewModel.DeliveryList);

                ((LoadOnDemandContext)parameter).HideLoadOnDemandLoadingIndicator();

            }
            catch (Exception ex)
            {
                // Exceptions are logged here because an async void method has no caller to observe
                // them.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
    #endregion
}
