/*
 * Nests a private sealed OrderContext inside NewOrderConfrimView, holding no state here.
 */
using Microsoft.Maui.Controls.Xaml;
using BelraTro.CustomControls;

namespace BelraTro.Views;

public partial class NewOrderConfrimView : MasterContentPage
{

	private sealed partial class OrderContext
	{
		/// <summary>
		/// Empty constructor.
		/// </summary>
		public OrderContext()
		{
		}
	}
}
