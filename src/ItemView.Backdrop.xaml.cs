/*
 * Dismisses the backdrop when tapped: clears the IsDropDownClosePhFilter flag if set, then lets
 * input pass through the backdrop and hides it.
 */
using System.Reflection;
using BelraTro.CustomControls;
using BelraTro.ViewModels;
using Telerik.Maui.Controls;

namespace BelraTro;

/// <summary>
/// Item view.
/// </summary>
public partial class ItemView : MasterContentPage
{
    async Task BackdropTapped()
    {
        try
        {
            if (vm.IsDropDownClosePhFilter)
            {
                vm.IsDropDownClosePhFilter = false;
            }

            // Hides the backdrop
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            // Exceptions are logged under this class and method name, not rethrown, so a failure
            // can leave the backdrop partly dismissed.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
}
