/*
 * Code-behind for a page that builds its view model, binds it, and sets IsVisiblePendingSyncCount
 * to false.
 */
using BelraTro.CustomControls;

namespace BelraTro;

public partial class ProductDetailsView : MasterContentPage
{
	private ProductDetailsViewModel vm;

	public ProductDetailsView()
	{
		InitializeComponent();
		BindingContext = vm = new ProductDetailsViewModel();
        IsVisiblePendingSyncCount = false;
    }
}
