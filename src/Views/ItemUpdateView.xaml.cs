using BelraTro.CustomControls;
using BelraTro.Helpers;
using BelraTro.ViewModels;
namespace BelraTro.Views;

[QueryProperty(nameof(PassedVM), nameof(PassedVM))]
public partial class ItemUpdateView : MasterContentPage
{
	ItemsViewModel passedVM;
	/// <summary>
	/// The item list's view model, handed over by Shell; the page edits its SelectedItem.
	/// </summary>
	public ItemsViewModel PassedVM
	{
		get => passedVM;
		set
		{
			passedVM = value;
			BindingContext = value;
		}
	}

	/// <summary>
	/// Route parameter "PassedVM" is applied to the PassedVM property during Shell navigation.
	/// </summary>
	public ItemUpdateView()
	{
		// Builds the XAML tree, including the image editor overlay.
		InitializeComponent();
		carView.ItemTemplate = CreatePhotoTemplate();
	}

	/// <summary>
	/// Shows the item's stored photos: Update empties the image lists before coming here.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();
		if (passedVM != null && passedVM.ImgSourcesList == null)
		{
			passedVM.ImgSourcesList = new System.Collections.ObjectModel.ObservableCollection<ImageSource>(await passedVM.GetItemImage());
		}
	}

	/// <summary>
	/// The close button of the crop overlay, the same as its cancel command.
	/// </summary>
	private void CloseClicked(object sender, EventArgs e)
	{
		passedVM?.CancelCropPopupCommand.Execute(null);
	}
}
