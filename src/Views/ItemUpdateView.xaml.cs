using BelraTro.CustomControls;
using BelraTro.Enums;
using BelraTro.Helpers;
using BelraTro.Interfaces;
using BelraTro.ViewModels;
namespace BelraTro.Views;

[QueryProperty(nameof(PassedVM), nameof(PassedVM))]
public partial class ItemUpdateView : MasterContentPage
{
	/// <summary>
	/// Route parameter "PassedVM" is applied to the PassedVM property during Shell navigation.
	/// </summary>
	public ItemUpdateView()
	{
		// Builds the XAML tree, including the image editor overlay.
		InitializeComponent();
	}
}
