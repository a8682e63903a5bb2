/*
 * Stops the Backdrop element from capturing input and sets vm.IsVisibleBackdrop to false; any
 * exception is logged with the class and method names rather than rethrown.
 */
using System.Reflection;
using Microsoft.Maui.Controls.Xaml;
using BelraTro.CustomControls;

namespace BelraTro.Views;

public partial class CallPlanView : MasterContentPage
{
    async Task CloseToolbar()
    {
        try
        {
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
}
