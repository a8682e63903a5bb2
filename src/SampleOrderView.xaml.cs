/*
 * Page bound to a SampleOrderViewModel that calls the view model's ReloadContent each time the
 * page appears, sending exceptions from OnAppearing to BaseViewModel.AppErrorLogs.
 */
using BelraTro.CustomControls;
using BelraTro.ViewModels;
using System;
using System.Reflection;

namespace BelraTro;

public partial class SampleOrderView : MasterContentPage
{
	SampleOrderViewModel vm;

    public SampleOrderView()
	{
		InitializeComponent();
		vm = new SampleOrderViewModel();
        BindingContext = vm;
        IsVisiblePendingSyncCount = false;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Dispatch queues the reload on the page's dispatcher, so this try block covers only
            // the queuing and not ReloadContent itself.
            Dispatcher.Dispatch(() =>
            {
                vm.ReloadContent();
            });
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name);
        }
    }
}
