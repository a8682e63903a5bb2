/*
 * Drives the order guide page's busy and backdrop states through flags on the shared view model.
 * Loading sets the busy flag, yields, hides the backdrop, selects view 1 and builds the grid; the
 * overlay methods pair backdrop visibility with whether it takes input.
 */
using CommunityToolkit.Mvvm.Messaging;
using static BelraTro.BaseViewModel;
using Telerik.Maui.Controls.Compatibility;
using BelraTro.CustomControls;

namespace BelraTro;
/// <summary>
/// OrderGuideView
/// Purpose: This handles all the events on the design part of the OrderGuide.
/// </summary>
public partial class OrderGuideView : MasterContentPage
{
    private async void LoadOrderGuideView()
    {
        vm.IsActivityInProgres = true;
        // Awaiting here gives the UI a chance to show the busy state before DataGridInit runs.
        await Task.Delay(30);
        vm.IsVisibleBackdrop = false;
        vm.OpenView = 1;
        DataGridInit();
        vm.IsActivityInProgres = false;
    }
    async Task SOOverlayOStateAppearing()
    {
        try
        {
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(OrderGuideView), System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
    //Method to set the state of OverLay
    async Task SOOverlayCStateAppearing()
    {
        try
        {
            vm.IsVisibleBackdrop = true;
            // Clearing input transparency lets the visible backdrop catch taps instead of passing
            // them to the page beneath.
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {

            AppErrorLogs(ex, nameof(OrderGuideView), System.Reflection.MethodBase.GetCurrentMethod().Name);

        }
    }
}
