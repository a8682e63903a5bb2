/*
 * Shows a popup for choosing an inventory site for one order grid row, sizes it by device type,
 * and closes it with the chosen site, or no result, as the popup's result.
 */
using CommunityToolkit.Maui.Views;
namespace BelraTro.PopUpPages;
public partial class InventorySitePopup : CommunityToolkit.Maui.Views.Popup
{
    public InventorySitePopup(NewOrderGridProperty item)
    {
        InitializeComponent();
        BindingContext = new NewOrderPopupViewModel(item);
        // PopupSize has to run after InitializeComponent because it sets the size on the named
        // element InventorySitePopupSize.
        PopupSize();
    }
    private void PopupSize()
    {
        var popupSize = Radius360XGlobal.MediumPopupSize;
        var deviceType = DeviceInfo.Current.Idiom;
        if (deviceType == DeviceIdiom.Desktop)
        {
            InventorySitePopupSize.WidthRequest = popupSize.Width;
            InventorySitePopupSize.HeightRequest = popupSize.Height;
        }
        else
        {
            // Desktop and every non-iOS platform use the medium size unchanged; on iOS only the
            // height changes, to 320 on phones and 410 on any other idiom such as a tablet.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                if (deviceType == DeviceIdiom.Phone)
                {
                    var iPhoneSize = new Size(popupSize.Width, 320);
                    InventorySitePopupSize.WidthRequest = iPhoneSize.Width;
                    InventorySitePopupSize.HeightRequest = iPhoneSize.Height;
                }
                else
                {
                    var iPadSize = new Size(popupSize.Width, 410);
                    InventorySitePopupSize.WidthRequest = iPadSize.Width;
                    InventorySitePopupSize.HeightRequest = iPadSize.Height;
                }
            }
            else
            {
                InventorySitePopupSize.WidthRequest = popupSize.Width;
                InventorySitePopupSize.HeightRequest = popupSize.Height;
            }
        }
    }
    async void CloseClicked(object sender, EventArgs e)
    {
        // Closing without an argument returns no result.
        Close();
    }
    void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // The as cast yields null when the selected item is not an InventorySiteMod, so the caller
        // then receives null.
        Close(e.SelectedItem as InventorySiteMod);
    }

    void itemPriceGrid_SelectionChanged(object sender, Telerik.Maui.Controls.Compatibility.DataGrid.DataGridSelectionChangedEventArgs e)
    {
        // If AddedItems is null, the ?. passes null through, so the popup closes with a null
        // result; otherwise only the first newly selected item is returned.
        Close(e.AddedItems?.FirstOrDefault() as InventorySiteMod);
    }
}
