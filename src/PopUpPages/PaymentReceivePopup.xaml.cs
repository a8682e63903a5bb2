/*
 * Shows a payment-receive popup bound to a PaymentReceiveViewModel. The popup sizes itself by
 * device idiom and platform when it is built. The close button just closes it, while the apply
 * button closes it only when the view model's AdjustApply reports success.
 */
using CommunityToolkit.Maui.Views;
namespace BelraTro.PopUpPages;

public partial class PaymentReceivePopup : Popup
{
    #region Variables
    PaymentReceiveViewModel vm;
    #endregion
    public PaymentReceivePopup(PaymentReceiveViewModel vm)
	{
		InitializeComponent();
        // One instance serves as both the binding context and the field used by the apply handler,
        // so bindings and AdjustApply share state.
        BindingContext = this.vm = vm;
        PopupSize();
    }
    #region Events
    private void CloseClicked(object sender, EventArgs e)
    {
        Close();
    }
    private async void Button_Clicked(object sender, EventArgs e)
    {
        // AdjustApply is awaited without blocking the UI thread; the popup closes only when it
        // returns true, so it stays open after a validation alert.
        if (await vm.AdjustApply())
        {
            Close();
        }
    }
    #endregion
    #region Private Methods
    /// <summary>
    /// Desktop and non-iOS devices get the medium default size. On iOS only the height changes, to
    /// 320 on phones and 410 otherwise, and the default width is kept.
    /// </summary>
    private void PopupSize()
    {
        var defaultSize = Radius360XGlobal.MediumPopupSize;
        var currInfo = DeviceInfo.Current.Idiom;
        if (currInfo == DeviceIdiom.Desktop)
        {
            paymentReceivePopup.Size = defaultSize;
            return;
        }
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            if (currInfo == DeviceIdiom.Phone) //for Iphone
            {
                var phoneSize = new Microsoft.Maui.Graphics.Size(defaultSize.Width, 320);
                paymentReceivePopup.Size = phoneSize;
            }
            else //for iPad
            {
                var tabSize = new Microsoft.Maui.Graphics.Size(defaultSize.Width, 410);
                paymentReceivePopup.Size = tabSize;
            }
        }
        else //Android
        {
            paymentReceivePopup.Size = defaultSize;
        }
    }
    #endregion
}
