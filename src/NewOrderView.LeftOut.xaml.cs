namespace BelraTro;

/// <summary>
/// Left out of the build: lines that NewOrderView.xaml.cs held, as they stood, each under the place it
/// stood in. They name view model loads (GetAllOrders and the four after it), SearchFilterContentView,
/// MasterCustomControlContentView, IsSelectSalesOrder, HoldStatus and ODate, found nowhere.
/// </summary>
public partial class NewOrderView
{
    // OnAppearing, inside "if (vm != null)", where vm.LoadData() stands:
                vm.GetAllOrders();
                // The sales order item grid list is awaited before the other loads. The remaining
                // calls are not awaited, so their results can arrive in any order.
                await vm.GetSalesOrderItemGridList();
                vm.GetAllMasterData();
                vm.GetFilterComboBoxItems();
                vm.GetAvailableSearchFilters();
    // OnAppearing, after that block:
            // Removing before adding keeps exactly one subscription, however many times the page
            // appears.
            SearchFilterContentView.OnDropDownAppearingChanged -= SearchFilterContentView_OnDropDownAppearingChanged;
            SearchFilterContentView.OnDropDownAppearingChanged += SearchFilterContentView_OnDropDownAppearingChanged;
    // OnDisappearing, after "Backdrop = null;":
                (Content as MasterCustomControlContentView).BindingContext = null;
                SearchFilterContentView = null;
    // CloseToolbar, after "vm.IsVisibleBackdrop = false;":
            // Closing the panel also clears the sales order selection and the hold status and
            // order date selections, so reopening starts with nothing selected.
            vm.IsSelectSalesOrder = false;
            if (vm.HoldStatus != null)
                vm.HoldStatus.IsSelected = false;
            if (vm.ODate != null)
                vm.ODate.IsSelected = false;
}
