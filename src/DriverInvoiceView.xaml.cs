/*
 * Code-behind page whose constructor only builds the layout declared in its XAML.
 */
namespace BelraTro;

public partial class DriverInvoiceView : BelraTro.CustomControls.MasterContentPage
{
    public DriverInvoiceView()
	{
		InitializeComponent();
	}
}
