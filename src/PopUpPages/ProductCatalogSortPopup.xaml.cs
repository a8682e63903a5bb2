/*
 * Shows a sort popup sized from Radius360XGlobal.PopupSize when built and again on each main
 * display change. The constructor subscribes to that display event, and both the Closed handler
 * and the close button unsubscribe, so DeviceDisplay.Current no longer references the popup
 * afterwards.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.ViewModels;
namespace BelraTro.PopUpPages;

public partial class ProductCatalogSortPopup : Popup
{
    ProductCatalogPopupViewModel vm;
    public ProductCatalogSortPopup()
    {
        InitializeComponent();
        BindingContext = vm = new ProductCatalogPopupViewModel();
        PopupSize();
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        // Covers closes that don't pass through CloseClicked.
        Closed += (s, e) => DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Read again on each change, so a rotation picks up the current global size.
        var popupsize = Radius360XGlobal.PopupSize;
        _ = Radius360XGlobal.PopupSize;
        var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;

        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && orientation == DisplayOrientation.Landscape)
        {


            ProductCatalogSortPopupSize.Size = popupsize;

        }
        else
        {
            ProductCatalogSortPopupSize.Size = popupsize;
        }

    }

    private void PopupSize()
    {
        var popupsize = Radius360XGlobal.PopupSize;
        _ = DeviceInfo.Current.Idiom;

        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            ProductCatalogSortPopupSize.Size = popupsize;

        }
        else
        {

            ProductCatalogSortPopupSize.Size = popupsize;


        }
    }
    void CloseClicked(object sender,
            EventArgs e)
    {
        // Removing it again in Closed is harmless; removing an absent handler does nothing.
        DeviceDisplay.Current.MainDisplayInfoChanged-= Current_MainDisplayInfoChanged;
        Close();

    }

    /// <summary>
    /// Apply and Clear only show an alert and don't use the view model.
    /// </summary>
    private async void btnSortApply_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
    }

    private async void btnSortClear_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.DisplayAlert("Alert", " We are creating something exciting for you!", "OK");
    }
}
