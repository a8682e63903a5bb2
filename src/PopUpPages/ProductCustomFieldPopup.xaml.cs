/*
 * Sizes a popup holding a data grid from the shared size in Radius360XGlobal.PopupSize and resizes
 * it when the device display changes. The constructor applies the size, then subscribes to
 * display-info changes; the subscription is removed on close so the static event does not keep the
 * popup alive. Two buttons show a placeholder alert.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.Services;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility;

namespace BelraTro.PopUpPages;

public partial class ProductCustomFieldPopup : Popup
{

    public ProductCustomFieldPopup()
    {
        InitializeComponent();
        PopupSize();
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        Closed += (s, e) => DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
    }
    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {

        // Re-reads the global size on each display change rather than reusing the value captured
        // at construction.
        Size newHeight = Radius360XGlobal.PopupSize;
        Size Height = Radius360XGlobal.PopupSize;
        var orit = DeviceDisplay.Current.MainDisplayInfo.Orientation;

        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && orit == DisplayOrientation.Landscape)
        {
            PcustomFieldSize.Size = newHeight;
        }

        else
        {
            PcustomFieldSize.Size = Height;
        }
    }
    private void PopupSize()
    {
        Size Height = Radius360XGlobal.PopupSize;
        PcustomFieldSize.Size = Height;
        // The grid width is matched to the popup width only here, not on later display changes.
        itemDataGrid.WidthRequest = Height.Width;


    }

    void CloseClicked(object sender, EventArgs e)
    {
        // Removing the handler again when Closed fires is harmless, since removing an absent
        // delegate does nothing.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        Close();


    }

    private async void Button_Clicked(object sender, EventArgs e)
    {

        await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");

    }

    private async void Button_Clicked_1(object sender, EventArgs e)
    {
        await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
    }
}
