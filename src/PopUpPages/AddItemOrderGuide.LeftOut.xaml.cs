namespace BelraTro.PopUpPages;

/// <summary>
/// Left out of the build: the Save button's handler that AddItemOrderGuide.xaml.cs held, as it stood
/// (the built one calls SaveClicked). It names GetOrderList, objSelectedCustomer,
/// AppShell.DisplayToastAsync and Radius360XConstant, found nowhere.
/// </summary>
public partial class AddItemOrderGuidePopUp
{
    /// <summary>
    /// Saves checked items only when the order list has entries and the popup was opened from
    /// "CustomerOrderGuide"; a failed save shows a toast but the popup still closes and returns the
    /// order list.
    /// </summary>
    private async void Button_Clicked(object sender, EventArgs e)
    {
        var orderList = vm.GetOrderList();

        if (orderList != null && orderList.Count > 0)
        {
            var addItems = vm.OrderGuideAddItems.Where(x => x.IsChecked == true).ToList();
            if (vm.FromPage == "CustomerOrderGuide" && addItems.Count > 0)
            {
                var value = vm.objRadius360XQuery.InsertUpdateOrderguide(vm.objSelectedCustomer.CustomerID, addItems);
                if (!value)
                {
                    await AppShell.DisplayToastAsync(Radius360XConstant.ValidationSaveMsg);
                }
            }
        }
        if (vm.IsDropDownClose)
        {
            vm.IsDropDownClose = false;
        }
        Close(orderList);
    }
}
