/*
 * Shows the logged-in user's profile in a popup, along with a company logo. The constructor reads
 * the user's record from the program database and fills the labels. It also queues the
 * device-specific sizing and picks the logo: a bundled demo image, or a file in a per-client
 * folder that a messenger handler reloads once. Closing the popup drops the messenger
 * registration, any change to the main display closes it, and the settings button navigates and
 * then closes it.
 */
using System.Reflection;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using BelraTro.Helpers;

namespace BelraTro.PopUpPages;

public partial class CustomerProfilePopUp : Popup
{
    public CustomerProfilePopUp()
    {
        InitializeComponent();
        // Looks up rows whose loginusername field equals the current login name. Each label below
        // reads from the first of those rows.
        var datas = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()); ;
        userName.Text = datas.FirstOrDefault().loginusername;
        userEmail.Text = datas.FirstOrDefault().Email;
        clientId.Text = datas.FirstOrDefault().ClientID;
        programId.Text = datas.FirstOrDefault().ID;
        serverName.Text = datas.FirstOrDefault().ServerName;
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;

        // Sizing is queued on the dispatcher, so it runs after the constructor returns instead of
        // inline.
        Application.Current.Dispatcher.Dispatch(() =>
                      {
                          PopupSize();
                      });

        if (!Radius360XGlobal.GetLoginUserName().Equals("DEMO"))
        {
            NativeService nativeService = new NativeService();
            string filepath = Path.Combine(nativeService.GetPath(), "CompanyLogo");
            // The client ID is upper-cased for the folder name, for example CompanyLogo/ABC12
            // under the native path.
            var sInitPath = Path.Combine(filepath, MainLib.GetLoggedInClientId().ToUpper());
            if (Directory.Exists(sInitPath))
            {
                companyLogoImageView.Source = Path.Combine(sInitPath, "RoundedLogo.png");
            }

            // Register to receive messages
            WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");
            // The messenger throws if the same recipient registers twice for the same message
            // type, which is why the earlier Unregister is needed. This handler removes itself, so
            // it reloads the logo only once.
            WeakReferenceMessenger.Default.Register<string>("CompanyLogoDownloadSuccessfull", (m, e) =>
            {
                companyLogoImageView.Source = Path.Combine(sInitPath, "RoundedLogo.png");
                WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");
            });
        }
        else
        {
            companyLogoImageView .Source= "demoimg.png";
        }

        Opened += OnOpened;
        Closed += OnClosed;
    }
    /// <summary>
    /// Removes the logo registration so a later message no longer updates this popup's image view.
    /// </summary>
    protected void OnClosed(object sender, PopupClosedEventArgs args)
    {
        WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");
        Opened -= OnOpened;
        Closed -= OnClosed;
    }
    protected void OnOpened(object sender, PopupOpenedEventArgs args)
    {

    }

    private void PopupSize()
    {
        // Only the phone case uses the medium popup width, with a fixed height of 260. The tablet
        // and default cases use fixed sizes.
        var popupSize = Radius360XGlobal.MediumPopupSize;
        switch (DeviceInfo.Current.Idiom)
        {
            case var value when value == DeviceIdiom.Phone:

                CustomerProfileSize.Size = new Size(popupSize.Width, 260);
                break;
            case var value when value == DeviceIdiom.Tablet:

                CustomerProfileSize.Size = new Size(404, 280);
                break;
            default:

                CustomerProfileSize.Size = new Size(408, 280);

                break;
        }


    }
    private void Current_MainDisplayInfoChanged(object sender, Microsoft.Maui.Devices.DisplayInfoChangedEventArgs e)
    {
        // Detaching first means a burst of display changes, such as a rotation, calls Close only
        // once.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            Close();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    public async void Setting_Clicked(object sender, EventArgs e)
    {
        // Closes the popup only after navigation to the SetUpView route completes.
        await Shell.Current.GoToAsync("SetUpView");
        Close();
    }
}
