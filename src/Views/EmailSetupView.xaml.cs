/*
 * Page that hides its sync and settings icons, binds to a new view model, and has the view model
 * set up itemDataGrid's columns from its property list.
 */
using BelraTro.CustomControls;
using BelraTro.Models;
using BelraTro.ViewModels;
using System.Net.Mail;

namespace BelraTro.Views;

public partial class EmailSetupView : MasterContentPage
{
    EmailSetupViewModel? vm;
    public EmailSetupView()
	{
		InitializeComponent();
        SyncIconVisibility = false;
        SettingIconVisibility = false;
        // Setting vm here must come before DataGridInit, which reads it.
        BindingContext = vm = new EmailSetupViewModel();
        DataGridInit();
    }

    private void DataGridInit()
    {
        // Column setup errors are logged, not rethrown, so the page still constructs.
        try
        {
            if (vm is not null)
                vm.objRadius360XQuery.SetGridColumn(itemDataGrid, vm.GridPropertyList);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(NewOrderView), nameof(DataGridInit));
        }
    }
}
