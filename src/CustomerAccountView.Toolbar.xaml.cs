/*
 * Closes the toolbar overlay through view-model flags and the backdrop, logging any exception
 * rather than letting it escape.
 */
using System.Reflection;
using Microsoft.Maui.Platform;
using CommunityToolkit.Mvvm.ComponentModel;
using BelraTro.CustomControls;
namespace BelraTro;

public partial class CustomerAccountView : MasterContentPage
{
    async Task CloseToolbar()
    {
        try
        {
            vm.IsVisibleMoreBtn = true;
            // Lets touches pass through the hidden backdrop to the controls beneath it.
            Backdrop.InputTransparent = true;
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(CustomerAccountView), MethodBase.GetCurrentMethod().Name);
        }
    }
}
