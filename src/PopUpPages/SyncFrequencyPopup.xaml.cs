/*
 * Code-behind for a popup where the logged-in user picks how often data syncs, either a number of
 * minutes or manual updates only. Opening the popup reads the user's stored setting into the
 * checkbox or the view model. Saving writes the choice to the local user record, marks it pending,
 * pushes pending user records to the server on a background thread, and restarts the app's
 * frequency timer. Display-change handlers keep the popup sized. The constructor subscribes these
 * handlers and the close handlers remove them.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Graphics;
using BelraTro.Generics;
using BelraTro.Models;
using BelraTro.Services;
using BelraTro.ViewModels;
using System.Reflection;
using System.Windows.Input;

namespace BelraTro.PopUpPages;

public partial class SyncFrequencyPopup : Popup
{
    SyncFrequencyPopupViewModel vm;

    public SyncFrequencyPopup()
    {
        InitializeComponent();
        // The same view model instance is kept in vm so handlers can read and set its flags
        // directly.
        BindingContext = vm = new SyncFrequencyPopupViewModel();
        PopupSize();

        // DeviceDisplay.Current is app-wide, so this subscription holds the popup alive until
        // OnClosed or CloseClicked removes it.
        Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        Opened += OnOpened;
        Closed += OnClosed;
    }

    /// <summary>
    /// Removes all three subscriptions made in the constructor so a closed popup gets no further
    /// display or open events.
    /// </summary>
    protected void OnClosed(object sender, PopupClosedEventArgs args)
    {
        Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        Opened -= OnOpened;
        Closed -= OnClosed;
    }

    /// <summary>
    /// The stored value "Use Update Button" marks manual mode. Any other value is taken as minutes
    /// and shown through vm.FrequencyText. A missing user leaves the defaults.
    /// </summary>
    private void OnOpened(object sender, PopupOpenedEventArgs e)
    {
        User user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());

        if (user != null)
        {
            if (user.UpdateFrequency == "Use Update Button")
            {
                // Checking the box fires ManualCheck_CheckedChanged, which disables and clears the
                // minutes entry.
                ManualCheck.IsChecked = true;
            }
            else
            {
                vm.FrequencyText = user.UpdateFrequency;
            }
        }
    }

    private void OnClosed(object sender, PopupOpenedEventArgs e)
    {
        base.Opened -= OnOpened;
    }

    /// <summary>
    /// Every branch sets the medium size, so rotation and idiom do not change the result here.
    /// </summary>
    void Current_MainDisplayInfoChanged(object sender, Microsoft.Maui.Devices.DisplayInfoChangedEventArgs e)
    {

        var mediumPopupSize = Radius360XGlobal.MediumPopupSize;
        var popupSize = Radius360XGlobal.PopupSize;
        var mainDisplayInfo = Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfo;
        var currentOrientation = mainDisplayInfo.Orientation;
        if (Microsoft.Maui.Devices.DeviceInfo.Current.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Phone)
        {
            if (currentOrientation == Microsoft.Maui.Devices.DisplayOrientation.Landscape)
            {
                SyncFrequencyPopupSize.Size = mediumPopupSize;
            }
            else
            {
                SyncFrequencyPopupSize.Size = mediumPopupSize;
            }
        }
        else
        {
            SyncFrequencyPopupSize.Size = mediumPopupSize;
        }
    }
    /// <summary>
    /// Tablets get a fixed 500x250 size. Every other idiom uses the shared medium popup size.
    /// </summary>
    private void PopupSize()
    {
        var mediumPopupSize = Radius360XGlobal.MediumPopupSize;
        var popupSize = Radius360XGlobal.PopupSize;

        if (Microsoft.Maui.Devices.DeviceInfo.Current.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet)
        {
            SyncFrequencyPopupSize.Size = new Size(500, 250);
        }
        else
        {
            SyncFrequencyPopupSize.Size = mediumPopupSize;
        }
    }
    async void CloseClicked(object sender, System.EventArgs e)
    {
        try
        {
            vm.IsDropDownClose = false;
            // OnClosed also removes this handler. Removing it twice does no harm.
            Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
            base.Close();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void StartUpdate(string time)
    {
        if (Radius360XGlobal.IsConnection())
        {
            UpdateDataCommon.SyncAll();
        }
        else
        {
            if (Radius360XGlobal.IsDemoUser)
            {
                Radius360XGlobal.ShowToast("Not Allow with demo user");
            }
            else
            {
                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
            }
        }
    }

    /// <summary>
    /// Closes only when the dropdown-close flag is set. The flag is cleared first so a repeated
    /// call does nothing.
    /// </summary>
    public void CloseOnResize()
    {
        try
        {
            if (vm != null)
            {
                if (vm.IsDropDownClose)
                {
                    vm.IsDropDownClose = false;
                    base.Close();
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void popupClose_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Clears the result-alert flag before closing so the popup does not reopen with the
            // alert showing.
            vm.DisplayAlertFrequency = false;
            base.Close();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Minutes take priority over manual mode. With text "15", the user is saved and the message
    /// reads "Frequency set to 15Min". With no text and no manual mode, only the error message is
    /// set.
    /// </summary>
    private async void Button_Clicked(object sender, EventArgs e)
    {
        try
        {
            vm.IsActivityInProgres = true;

            if (string.IsNullOrEmpty(vm.FrequencyText) && !vm.ManualFrequency)
            {
                var errorMessage = "Please enter a frequency in Minutes , or Use Manual update";
                vm.NamedValueFrequency = errorMessage;
                Info.Text = "Error";
            }

            if (!string.IsNullOrEmpty(vm.FrequencyText))
            {
                User localUser = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
                if (localUser != null)
                {
                    // The record is flagged SyncPending = 1 before saving, so SendUserOnServer's
                    // query on that field picks it up.
                    localUser.SyncPending = 1;
                    localUser.TimeModified = Radius360XGlobal.FormulateDate();
                    localUser.ConvertDates();
                    localUser.UpdateFrequency = vm.FrequencyText;
                    MainDefinitions.UserDB.SaveItem(localUser);

                    await Task.Run(() => SendUserOnServer());
                    // The timer is reset and then started again so the new frequency takes effect.
                    App.ResetTimer();
                    App.FrequencyTimer();
                }
                var sussesMessage = "Frequency set to " + vm.FrequencyText + "Min";
                vm.NamedValueFrequency = sussesMessage;
                Info.Text = "Info";
            }
            else if (vm.ManualFrequency)
            {
                User localUser = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
                if (localUser != null)
                {
                    localUser.SyncPending = 1;
                    localUser.TimeModified = Radius360XGlobal.FormulateDate();
                    localUser.ConvertDates();
                    localUser.UpdateFrequency = "Use Update Button";
                    MainDefinitions.UserDB.SaveItem(localUser);

                    await Task.Run(() => SendUserOnServer());
                    App.ResetTimer();
                    App.FrequencyTimer();
                }
                var sussesMessage = "Frequency is set to Manual.";
                vm.NamedValueFrequency = sussesMessage;
                Info.Text = "Info";

            }

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }

        // These run after the try/catch, so the spinner stops and the alert shows even when an
        // exception was logged.
        vm.IsActivityInProgres = false;
        vm.DisplayAlertFrequency = true;



    }

    private async void FrequencyEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Input with a leading zero, such as "05", is cleared rather than corrected.
        if (e.NewTextValue.StartsWith("0"))
        {
            FrequencyEntry.Text = "";
        }
        else
        {
            var newText = Radius360XGlobal.ValidateIntNumber(e);

            // When the helper returns "INVALID", the entry is cleared and the 9999 limit is shown
            // in an alert.
            if (newText.Equals("INVALID"))
            {
                FrequencyEntry.Text = "";
                await Shell.Current.DisplayAlert("Alert", "Frequency can not be more then 9999.", "Ok");
            }
            else
            {
                FrequencyEntry.Text = newText;
            }

        }
    }
    /// <summary>
    /// Runs on a Task.Run thread, so it waits on the HTTP task with .Result and sends its alert
    /// through the main thread. It returns "done" when nothing is pending or the response is
    /// parsed. Otherwise it returns an empty string.
    /// </summary>
    private string SendUserOnServer()
    {
        var apiResult = "";
        try
        {

            List<User> pendingRcord = (List<User>)MainDefinitions.UserDB.GetItemsFromIdOfField("SyncPending", "1");
            if (pendingRcord.Count == 0)
            {
                return "done";
            }

            // Every pending record goes in one request body, keyed by the first record's ID.
            var result = HttpService.HTTP_BULK_PUT(pendingRcord[0].ID, "User", Newtonsoft.Json.JsonConvert.SerializeObject(pendingRcord)).Result;
            // On "Bad Request" nothing is changed, so the records keep SyncPending = 1.
            if (result == "Bad Request")
            {

            }
            else
            {
                if (result == "Duplicate Device")
                {
                    MainThread.BeginInvokeOnMainThread(() => Shell.Current.DisplayAlert("", result, "Ok"));
                }
                else if (!string.IsNullOrEmpty(result))
                {
                    // The response is read as a JSON array. The string form of each element is
                    // taken as the ID of a user whose pending flag is then cleared.
                    var deserializeResult = Newtonsoft.Json.JsonConvert.DeserializeObject(result) as System.Collections.IEnumerable;
                    if (deserializeResult != null)
                    {
                        foreach (var item in deserializeResult)
                        {
                            // A fresh User carrying only the ID and SyncPending = 0 is passed to
                            // UpdateEditted.
                            User localUserData = new User();
                            localUserData.ID = item.ToString();
                            localUserData.SyncPending = 0;
                            MainDefinitions.UserDB.UpdateEditted(localUserData);
                        }
                        apiResult = "done";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            vm.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }

        return apiResult;
    }

    /// <summary>
    /// Unchecking enables the entry again but does not restore the text cleared on check.
    /// </summary>
    private void ManualCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if (ManualCheck.IsChecked)
        {
            FrequencyEntry.IsEnabled = false;
            FrequencyEntry.Text = "";
        }
        else
            FrequencyEntry.IsEnabled = true;
    }


}
