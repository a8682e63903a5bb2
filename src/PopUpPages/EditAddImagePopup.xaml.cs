/*
 * A popup bound to the passed items view model that sizes itself by platform and device idiom when
 * it is built, and closes from a button handler or from an outside resize call. Sizing starts from
 * a global popup size and overrides width or height per case; errors while closing on resize are
 * logged rather than thrown.
 */
using CommunityToolkit.Maui.Views;

using System.Drawing;
using System.Reflection;

using Telerik.Maui.Controls;

namespace BelraTro.PopUpPages;

public partial class EditAddImagePopup : Popup
{
    readonly ItemsViewModel vm;

    public EditAddImagePopup(ItemsViewModel itemsViewModel)
    {
        InitializeComponent();

        this.vm = itemsViewModel;
        BindingContext = vm;
        // Sizing runs after InitializeComponent so the element it resizes exists.
        PopupSize();       
    }

    private void PopupSize()
    {
        Microsoft.Maui.Graphics.Size popupSize = Radius360XGlobal.PopupSize;
        var idiom = Microsoft.Maui.Devices.DeviceInfo.Current.Idiom;

        // On iOS, idioms other than phone or tablet keep whatever size the popup already has,
        // since neither branch assigns one.
        if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
        {
            if (idiom == Microsoft.Maui.Devices.DeviceIdiom.Phone)
            {
                Microsoft.Maui.Graphics.Size size = new(popupSize.Width, 320);
                editAddImagePopup.Size = size;
            }
            else if (idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet)
            {
                Microsoft.Maui.Graphics.Size size = new(380, 410);
                editAddImagePopup.Size = size;
            }
        }
        else
        {
            if (idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet)
            {
                // For example, a global height of 500 gives 410 by 460.
                Microsoft.Maui.Graphics.Size size = new(410, popupSize.Height - 40);
                editAddImagePopup.Size = size;
            }
            else
            {
                editAddImagePopup.Size = popupSize;
            }
        }
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        Close();
    }

    public void CloseOnResize()
    {
        try
        {
            // Closes only when a view model was supplied.
            if (vm != null)
            {
                Close();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                        MethodBase.GetCurrentMethod().Name, "");
        }
    }
}
