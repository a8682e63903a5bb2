/*
 * Code-behind for a page that only builds its XAML-defined content.
 */
using BelraTro.CustomControls;

namespace BelraTro;

public partial class SubmittedCreditMemoView : MasterContentPage
{
	public SubmittedCreditMemoView()
	{
		InitializeComponent();
	}
}
