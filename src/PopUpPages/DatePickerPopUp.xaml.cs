using CommunityToolkit.Maui.Views;

namespace BelraTro.PopUpPages;

/// <summary>
/// Asks for the date range of an order-guide reset and runs the reset.
/// </summary>
public partial class DatePickerPopUp : Popup
{
    OGViewModel vm;

    public DatePickerPopUp(OGViewModel vm)
    {
        InitializeComponent();
        BindingContext = this.vm = vm;
    }

    private async void Reset_Clicked(object sender, EventArgs e)
    {
        if (await vm.ResetOrderExecute())
        {
            Close("ResetDone");
        }
    }

    private void Close_Clicked(object sender, EventArgs e)
    {
        Close("OnlyClose");
    }

    public void CloseOnResize()
    {
        Close("CloseOnResize");
    }
}
