/*
 * Code-behind for an invoice form page that creates its view model, binds the page to it, and
 * replaces the hardware back button with Shell navigation whose depth depends on the view model's
 * SignEmailText.
 */
using System.Reflection;
using CommunityToolkit.Maui.Views;
using Newtonsoft.Json.Linq;
using BelraTro.CustomControls;

namespace BelraTro.Views;

public partial class InvoiceFormView : MasterContentPage
{
    InvoiceFormViewModel vm;

    public InvoiceFormView()
	{
		InitializeComponent();
		// The field holds the same instance as the binding context, so the back handler reads the
		// page's current state.
		BindingContext = vm = new InvoiceFormViewModel();

    }

    protected override bool OnBackButtonPressed()
    {
        try
        {
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                if (vm.SignEmailText == "Email")
                {
                    await Shell.Current.GoToAsync($"../../../");
                }
                else
                {
                    await Shell.Current.GoToAsync("..");
                }
            });
        }
        catch (Exception ex)
        {

            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
        return true;
    }

    private void MainSignaturePad_BindingContextChanged(object sender, EventArgs e)
    {

    }
}
