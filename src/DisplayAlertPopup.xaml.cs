/*
 * Shows a modal popup with a title, message and up to three buttons, each hidden when its label is
 * null or empty. Tapping outside cannot dismiss it, so the caller gets the choice only from the
 * value passed to Close: 1 accept, 0 cancel, 3 accept-and-go, 2 close.
 */
using CommunityToolkit.Maui.Views;

namespace BelraTro;

public partial class DisplayAlertPopup : Popup
{
    public ColumnDefinitionCollection ColumnDefinition { get; set; }
    public DisplayAlertPopup(string title, string message, string accept, string cancel = "", string acceptandgo = "")
    {
        InitializeComponent();
        this.title.Text = string.IsNullOrEmpty(title) ? "" : title;
        this.message.Text = string.IsNullOrEmpty(message) ? "" : message;
        this.accept.Text = string.IsNullOrEmpty(accept) ? "" : accept;
        this.accept.IsVisible = string.IsNullOrEmpty(accept) ? false : true;
        this.cancel.Text = string.IsNullOrEmpty(cancel) ? "" : cancel;
        this.cancel.IsVisible = string.IsNullOrEmpty(cancel) ? false : true;
        this.acceptandgo.Text = string.IsNullOrEmpty(acceptandgo) ? "" : acceptandgo;
        this.acceptandgo.IsVisible = string.IsNullOrEmpty(acceptandgo) ? false : true;

        CanBeDismissedByTappingOutsideOfPopup = false;
        // With all three buttons shown, the default columns stay. With accept alone, column 0
        // widens to 2 stars and the grid moves right. Any other mix collapses column 1 and sizes
        // column 2 at 1 star.
        if (this.accept.IsVisible == true && this.acceptandgo.IsVisible == true && this.cancel.IsVisible == true)
        {
        }
        else if (this.accept.IsVisible == true && this.acceptandgo.IsVisible == false && this.cancel.IsVisible == false)
        {
            gridButton.ColumnDefinitions[0].Width = new GridLength(2, GridUnitType.Star);
            gridButton.HorizontalOptions = LayoutOptions.EndAndExpand;
        }
        else
        {
            gridButton.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);
            gridButton.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
        }
    }

    private void accept_Clicked(object sender, EventArgs e)
    {
        Close(1);
    }

    private void cancel_Clicked(object sender, EventArgs e)
    {
        Close(0);
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        // Returns 2 rather than cancel's 0, so callers can tell a close from a cancel.
        Close(2);
    }
    private void acceptandgo_Clicked(object sender, EventArgs e)
    {
        Close(3);
    }
}
