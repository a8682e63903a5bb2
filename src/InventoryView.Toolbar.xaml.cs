/*
 * Toolbar helpers for the inventory page: one rebuilds the data grid while the busy flag is set,
 * the other hides the sort and filter dropdowns and the backdrop.
 */
using BelraTro.CustomControls;

namespace BelraTro;

public partial class InventoryView : MasterContentPage
{
    private async void dbw()
    {
        vm.IsActivityInProgres = true;
        // Awaiting yields before the synchronous DataGridInit, so the UI can show the busy state
        // first.
        await Task.Delay(30);
        DataGridInit();
        vm.IsActivityInProgres = false;
    }

    async Task CloseToolbar()
    {
        try
        {
            vm.IsVisibleSortup = false;
            vm.IsVisibleSortdown = false;
            vm.IsDropDownClosePhFilter = false;
            // Lets touches pass through the backdrop once it is hidden.
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {

            BaseViewModel.AppErrorLogs(ex, nameof(InventoryViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
}
