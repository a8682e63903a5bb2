using CommunityToolkit.Maui.Alerts;
using BelraTro.Logic.BusinessLayer;
using BelraTro.Models.BusinessObject;
using CustomTree;

namespace BelraTro.Views;

[QueryProperty(nameof(PassedVM), nameof(PassedVM))]
[QueryProperty(nameof(CData), nameof(CData))]
public partial class UpdateView : CustomControls.MasterContentPage
{
	private sealed partial class UpdateContext
	{
		/// <summary>
		/// Constructor does no setup, so every field of the working state starts at its default
		/// value.
		/// </summary>
		public UpdateContext()
		{
		}
	}
}
