/*
 * A confirmation popup that closes with true from Accept and false from the close or No handlers;
 * outside taps cannot dismiss it.
 */
using CommunityToolkit.Maui.Views;

namespace BelraTro.PopUpPages;

public partial class SampleAlertPopUp : Popup
{
    public SampleAlertPopUp()
    {
        InitializeComponent();
        // Set after InitializeComponent, so it overrides any value the XAML gives.
        CanBeDismissedByTappingOutsideOfPopup = false;
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        Close(false);
    }

    private void No_Clicked(object sender, EventArgs e)
    {
        Close(false);
    }

    private void Accept_Clicked(object sender, EventArgs e)
    {
        Close(true);
    }
}
