/*
 * Shows a busy indicator while the data grid is set up, and replaces the default back button
 * behaviour with cleanup of dropdowns, backdrop and order flag followed by upward navigation.
 */
using System.Reflection;
using Microsoft.Maui.Controls.Xaml;
using BelraTro.CustomControls;
using BelraTro.ViewModels;

namespace BelraTro.Views;

public partial class NewOrderConfrimView : MasterContentPage
{
    private async void LoadDataGrid()
    {
        vm.IsActivityInProgres = true;
        // Awaiting yields so the activity indicator can appear before DataGridInit runs.
        await Task.Delay(30);
        vm.IsVisibleBackdrop = false;
        SyncIconVisibility = false;
        DataGridInit();
        vm.IsActivityInProgres = false;
    }

    protected override bool OnBackButtonPressed()
    {
        try
        {
            // If any one dropdown flag is set, all four are cleared together.
            if (vm.IsDropDownClose || vm.IsDropDownCloseFilter || vm.IsDropDownShipClose | vm.IsDropDownSalesTaxClose)
            {
                vm.IsDropDownClose = false;
                vm.IsDropDownCloseFilter = false;
                vm.IsDropDownShipClose = false;
                vm.IsDropDownSalesTaxClose = false;
            }
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
            isOrderFlagSelected = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name, "");
        }
        // Navigation is queued outside the try, so it still runs when cleanup throws; returning
        // true cancels the default back handling.
        Dispatcher.Dispatch(async () =>
        {
            await Shell.Current.GoToAsync("..");
        });
        return true;
    }
}
