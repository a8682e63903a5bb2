/*
 * Handles the grid's load-more request for the truck loading list. The nested command reads the
 * view model from the grid's binding context. When a parameter is given and the view model's
 * itemLoadMoreItem flag is set, it shows the load indicator, waits 300 ms, asks the view model to
 * add items, then hides the indicator. Exceptions are logged rather than rethrown.
 */
using System;
using System.Threading.Tasks;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro
{
    public partial class TruckLoadingView : CustomControls.MasterContentPage
    {
        class LMTodaysOrderForDelivery : DataGridCommand
        {
            public LMTodaysOrderForDelivery()
            {
                // This Id ties the command to the grid's load-more request.
                base.Id = DataGridCommandId.LoadMoreItems;
            }

            public override bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Being async void, the caller cannot await this method, so failures are caught and
            /// logged here.
            /// </summary>
            public override async void Execute(object parameter)
            {
                try
                {
                    TruckLoadingViewModel viewModel = (base.Owner.BindingContext) as TruckLoadingViewModel;

                    if (parameter != null && viewModel.itemLoadMoreItem)
                    {
                        LoadOnDemandContext itemLoadingContext = parameter as LoadOnDemandContext;
                        itemLoadingContext.ShowLoadOnDemandLoadingIndicator();
                        await Task.Delay(300);
                        viewModel.GetMoreItems(viewModel.TruckLoadingList);
                        itemLoadingContext.HideLoadOnDemandLoadingIndicator();
                    }
                }
                catch (Exception ex)
                {
                    BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                }
            }
        }
    }
}
