/*
 * Saves the checked rows of the add-item popup to the customer order guide and closes the popup
 * with the result "Added", or alerts when nothing is checked; CloseSearch shows the more button
 * again and hides the backdrop.
 */
using CommunityToolkit.Maui.Views;
using System.Reflection;

namespace BelraTro.PopUpPages;

public partial class AddItemOrderGuidePopUp : Popup
{
    private async void SaveClicked()
    {
        try
        {
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                // Rows count as selected only when Column6 holds the exact string "True".
                var selectedItem = vm.OrderGuideAddItemsChecked.Where(x => x.Column6 == "True");
                if (selectedItem != null && selectedItem.Count() > 0)
                {
                    vm.IsAddItemPopupActivityInProgress = true;
                    // Waits 300 ms after the busy flag is raised, before the save runs.
                    await Task.Delay(300);
                    vm.SaveCustomerOrderGuide(selectedItem);

                    vm.IsAddItemPopupActivityInProgress = false;
                    // "Added" becomes the popup's result for the code that opened it.
                    this.Close("Added");
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert!", "Please select item.", "Ok");
                }
            });
        }
        catch (Exception error) { BaseViewModel.AppErrorLogs(error, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ""); }
    }

    public async Task CloseSearch()
    {
        try
        {
            vm.IsVisibleMoreBtn = true;
            // Makes the backdrop pass touches through to the controls beneath it.
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception error) { BaseViewModel.AppErrorLogs(error, nameof(AddItemOrderGuidePopUp), MethodBase.GetCurrentMethod().Name, ""); }
    }
}
