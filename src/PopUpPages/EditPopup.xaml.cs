/*
 * Shows a popup sized from a shared global size and closes it when the main display's info
 * changes, for example on rotation. Both close paths detach the display handler before closing.
 * The two buttons only show a placeholder alert.
 */
using System.Reflection;
using CommunityToolkit.Maui.Views;

namespace BelraTro.PopUpPages;

public partial class EditPopup : Popup
{
	public EditPopup()
	{
		InitializeComponent();
        PopupSize();
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Detach first so the long-lived display event stops referencing this popup and any
        // further display changes don't run the handler again.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            Close();
        }
        catch (Exception ex)
        {
            // Failures from Close are only logged, tagged with this class and method name.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    private void PopupSize()
    {
        var popupSize = Radius360XGlobal.PopupSize;
        EPopupSize.Size = popupSize;
        // The grid width follows the popup width so the grid fits inside it.
        itemDataGrid.WidthRequest = popupSize.Width;
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        // Unsubscribe here as well, or the display event keeps holding the closed popup.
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
