/*
 * Code-behind for an invoice payment PDF page that binds a new view model and handles the back
 * button through Shell navigation.
 */
using System.Reflection;
using CommunityToolkit.Maui.Views;
using Newtonsoft.Json.Linq;
using BelraTro.CustomControls;

namespace BelraTro.Views;

public partial class InvoicePaymentPdfView : MasterContentPage
{
    InvoicePaymentPdfViewModel vm;
    public InvoicePaymentPdfView()
	{
		InitializeComponent();
        vm = new InvoicePaymentPdfViewModel();
        BindingContext = vm;
    }

    protected override bool OnBackButtonPressed()
    {
        try
        {
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                // When Button1Text reads "Email", navigation climbs three levels ("../../../")
                // instead of one.
                if (vm.Button1Text == "Email")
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
        // Returning true marks the back press handled, so only the dispatched navigation runs.
        return true;
    }
}
