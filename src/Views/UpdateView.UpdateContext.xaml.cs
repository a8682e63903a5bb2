/*
 * Declares UpdateView's private nested UpdateContext class, whose parameterless constructor sets
 * no state.
 */
using CommunityToolkit.Maui.Alerts;

namespace BelraTro.Views;

public partial class UpdateView : CustomControls.MasterContentPage
{
	private sealed partial class UpdateContext
	{
		public UpdateContext()
		{
		}
	}
}
