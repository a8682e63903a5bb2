/*
 * Shows a medium-sized popup whose grid lists an order item's prices in groups, and closes with
 * the first newly selected row as its result, or with null from the close handler.
 */
using CommunityToolkit.Maui.Views;
using Telerik.Maui.Controls.Compatibility.Common;
using Telerik.Maui.Controls.Compatibility.Common.Data;
using Telerik.Maui.Controls.Compatibility.DataGrid;
namespace BelraTro.PopUpPages;

public partial class UnitOfMeasurePopup : Popup
{

	public UnitOfMeasurePopup(NewOrderGridProperty item)
	{
		InitializeComponent();
		BindingContext = new NewOrderPopupViewModel(item);
		Radius360XGlobal.SetPopupSize(UnitOfMeasurePopupSize, EnumPopupSize.Medium);
		// Rows sharing a ConvertedType value form one group, with groups ordered from highest
		// value to lowest.
		itemPriceGrid.GroupDescriptors.Add(new PropertyGroupDescriptor() { PropertyName = "ConvertedType", SortOrder = SortOrder.Descending });

	}
	private async void CloseClicked(object sender, EventArgs e)
	{
		Close(null);
	}

	private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	{

	}

	private void ListView_ItemSelected(object sender, DataGridSelectionChangedEventArgs e)
	{

	}

	private void itemPriceGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
	{
		// With no added item, or one that is not a UomMod, the popup closes with null, like
		// CloseClicked.
		Close(e.AddedItems?.FirstOrDefault() as UomMod);
	}
}
