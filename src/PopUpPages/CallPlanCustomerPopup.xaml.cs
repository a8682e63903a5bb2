/*
 * A popup that takes its size from the shared global popup size and closes itself when the main
 * display info changes, such as on rotation or resize. All three close paths first unsubscribe
 * from the display event, so the app-wide DeviceDisplay no longer holds a handler on this popup.
 * The button handler also navigates to the call plan page after closing.
 */
namespace BelraTro.PopUpPages
{
    public partial class CallPlanCustomerPopup
    {
        public CallPlanCustomerPopup()
        {
            InitializeComponent();
            // Subscribed before sizing, so any later display change dismisses the popup rather
            // than leaving it at a stale size.
            DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
            PopupSize();
        }

        private void Current_MainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
        {
            // Unsubscribing first means repeated display events cannot trigger Close a second
            // time.
            DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }
        private void PopupSize()
        {
            var popupSize = Radius360XGlobal.PopupSize;
            // The WinUI branch and the fallback apply the same shared size.
            if (DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                CallPlanCustomerPopupSize.Size = popupSize;
                return;
            }
            CallPlanCustomerPopupSize.Size = popupSize;
        }

        private void CloseClicked(object sender, EventArgs e)
        {
            DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
            Close();
            // The "//" prefix makes this an absolute Shell route to CallPlanView, not a push onto
            // the current stack.
            await Shell.Current.GoToAsync("//CallPlanView");
        }
    }
}
