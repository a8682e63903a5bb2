/*
 * Code-behind that binds the invoice PDF page to a new InvoicePdfViewModel.
 */
using BelraTro.CustomControls;
using BelraTro.ViewModels;

namespace BelraTro.Views;

public partial class InvoicePdfView : MasterContentPage
{
	public InvoicePdfView()
	{
		InitializeComponent();
        BindingContext = new InvoicePdfViewModel();
    }
}
