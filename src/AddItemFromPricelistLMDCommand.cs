/*
 * Handles the data grid's load-on-demand request for the add-item-from-price-list popup. It reads
 * AddItemFromPriceListPopupViewModel from the grid's binding context and passes that model's
 * AddItemFromPriceList collection to GetMoreItems. When there is nothing more to load it shows a
 * toast instead, and any exception is logged rather than rethrown.
 */
using System;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro
{
    public class AddItemFromPricelistLMDCommand : DataGridCommand
    {
        public AddItemFromPricelistLMDCommand()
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
                AddItemFromPriceListPopupViewModel addItemFromPriceListPopupViewModel = Owner.BindingContext as AddItemFromPriceListPopupViewModel;

                // A null parameter or a false itemLoadMoreItem flag ends the request with the "No
                // More Items." toast, and GetMoreItems is not called. This command shows and hides
                // no loading indicator.
                if (parameter == null || !addItemFromPriceListPopupViewModel.itemLoadMoreItem)
                {
                    Radius360XGlobal.ShowToast("No More Items.");
                    return;
                }

                addItemFromPriceListPopupViewModel.GetMoreItems(addItemFromPriceListPopupViewModel.AddItemFromPriceList);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");

            }
        }
    }
}
