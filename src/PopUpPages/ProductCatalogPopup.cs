/*
 * Shows a product catalog popup bound to a new view model, sized from the shared
 * Radius360XGlobal.PopupSize value and resized whenever the device display info changes; closing
 * removes that display listener.
 */
using System;
using BelraTro.ViewModels;
using CommunityToolkit.Maui.Views;


namespace BelraTro.PopUpPages;

public partial class ProductCatalogPopup : Popup
{
    ProductCatalogPopupViewModel vm;

    public ProductCatalogPopup()
	{
		InitializeComponent();
		// The same view model instance serves as binding context and is kept in vm.
		this.BindingContext = vm = new ProductCatalogPopupViewModel();
        this.PopupSize();

        // DeviceDisplay.Current is device-wide, so this handler keeps the popup referenced until
        // CloseClicked removes it.
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // The size is read again on each display change, so the popup takes whatever the global
        // holds at that moment.
        Microsoft.Maui.Graphics.Size oSize = Radius360XGlobal.PopupSize;
        var mDsInfo = Radius360XGlobal.PopupSize;
        DisplayOrientation ori = DeviceDisplay.Current.MainDisplayInfo.Orientation;
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            if (ori == DisplayOrientation.Landscape)
            {
                ProductCatalogPopupSize.Size = oSize;
                return;
            }
        }
        ProductCatalogPopupSize.Size = oSize;


    }

    private void PopupSize()
    {
        Microsoft.Maui.Graphics.Size oSize = Radius360XGlobal.PopupSize;
        var mDsInfo = DeviceInfo.Idiom;
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            ProductCatalogPopupSize.Size = oSize;
            return;
        }
        ProductCatalogPopupSize.Size = oSize;
    }


    private void CloseClicked(object sender, EventArgs e)
    {
        // Unsubscribe before Close so later display changes no longer reach this closed popup.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        Close();
    }
}
