/*
 * Shows a product catalog in a Community Toolkit popup, bound to a new view model and sized from
 * the shared global popup size. The size is applied at construction and again on each main display
 * change. A "more" button toggles a toolbar that slides up with a fading backdrop, and tapping the
 * backdrop slides it away.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Devices;
using BelraTro.ViewModels;

namespace BelraTro.PopUpPages;

public partial class ProductCatalogPreferencePopup : Popup
{
    ProductCatalogPopupViewModel vm;
    double lastPanY;
    public ProductCatalogPreferencePopup()
	{
		InitializeComponent();
		// The same instance is kept in vm and used as the binding context.
		BindingContext = vm = new ProductCatalogPopupViewModel();
		// Backdrop visibility acts as the toolbar's open/closed flag in MoreButtons_Clicked and
		// the tap handler.
		Backdrop.IsVisible = false;
        PopupSize();
        // Subscribes on the app-wide display object, so CloseClicked removes the handler before
        // closing.
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        var size = Radius360XGlobal.PopupSize;
        var height = Radius360XGlobal.PopupSize.Height;
        var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && orientation == DisplayOrientation.Landscape)
        {
            PreferencePopupSize.Size = size;
        }
        else
        {
            PreferencePopupSize.Size = size;
        }
    }
    private void PopupSize()
    {
        var size = Radius360XGlobal.PopupSize;
        PreferencePopupSize.Size = size;
        // Gives the grid the popup's width.
        itemDataGrid.WidthRequest = size.Width;
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        Close("OnlyClose");
    }

    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        if (Backdrop.IsVisible == false)
        {
            await OpenToolbar();
        }
        else
        {
            await CloseToolbar();
        }
    }

    async Task OpenToolbar()
    {
        moreBtn.IsVisible = false;
        Backdrop.IsVisible = true;
        // Fade and slide run together for duration ms, and the backdrop takes input only after
        // both finish.
        await Task.WhenAll(
            Backdrop.FadeTo(1, duration),
            ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
            );
        Backdrop.InputTransparent = false;
    }

    async Task CloseToolbar()
    {
        moreBtn.IsVisible = true;
        Backdrop.IsVisible = false;
        // Y 700 moves the toolbar down out of view.
        await Task.WhenAll(
            Backdrop.FadeTo(0, duration),
            ButtonsPopUp.TranslateTo(0, 700, duration, Easing.CubicIn)
            );
        Backdrop.InputTransparent = true;
    }

    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        if (Backdrop.IsVisible == true)
        {
            await CloseToolbar();
            DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        }
    }
    uint duration = 100;
    /// <summary>
    /// The toolbar stops at Y 20 on Android and 60 on other platforms.
    /// </summary>
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
    private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
    }

    public void CloseOnResize()
    {
        // The result string lets the caller tell a resize close from the "OnlyClose" result of the
        // close button.
        Close("CloseOnResize");
    }
}
