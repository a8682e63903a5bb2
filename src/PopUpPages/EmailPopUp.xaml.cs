/*
 * Shows a popup that takes one email address and sends an order-guide link for one customer. The
 * constructor sizes the popup, maps the view name for the running app type, loads the configured
 * recipient list into the view model and subscribes to display changes. The email button validates
 * the address, checks connectivity, builds an HTML body from `FormulateOrderGuideMessage`, sends
 * it and closes with "Send". Each way of closing returns its own result string ("Send",
 * "OnlyClose", "CloseOnResize"), so the caller can tell how the popup ended.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.ViewModels;
using System.Reflection;

namespace BelraTro.PopUpPages;

public partial class EmailPopUp : Popup
{
    /// <summary>
    /// Serves as both the `BindingContext` and the source of `EmailCollection`, which the email
    /// handler reads.
    /// </summary>
    EmailPopUpViewModel vm;
    public List<string> SendToEmailList { get; set; }
    /// <summary>
    /// Kept for `FormulateOrderGuideMessage`, which uses it to find the sales rep–customer
    /// relation.
    /// </summary>
    string CustomerId = string.Empty;
    public EmailPopUp(string viewName, string customerId)
    {
        CustomerId = customerId;
        InitializeComponent();
        BindingContext = vm = new EmailPopUpViewModel();

        PopupSize();

        // Converts the incoming view name into the app-specific name used for the email setup
        // lookup; any other app type passes `viewName` through unchanged.
        switch (App.SelectedApp)
        {
            case AppType.SFA:
                viewName = EmailSetupViewModel.GetSFAViewName(viewName);
                break;
            case AppType.RM:
                viewName = EmailSetupViewModel.GetRMViewName(viewName);
                break;
            case AppType.LOADER:
                viewName = EmailSetupViewModel.GetLoaderViewName(viewName);
                break;
        }
        // Holds the configured recipients for the converted view name and this customer; it is
        // handed to the view model before `SetItemSource` runs.
        SendToEmailList = Radius360XGlobal.CheckSetupEmail(viewName, customerId);

        vm.EmailList = SendToEmailList;
        vm.SetItemSource();
        // The display event is static, so the `Closed` handler removes this subscription, letting
        // the static event drop its reference to the closed popup. The extra removals in the
        // button handlers do no harm, because removing a delegate that is no longer subscribed
        // does nothing.
        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        Closed += (s, e) => DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
    }

    /// <summary>
    /// Runs on rotation or other display changes and resets the popup to the shared medium size.
    /// </summary>
    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        var mediumSize = Radius360XGlobal.MediumPopupSize;
        var largeSize = Radius360XGlobal.PopupSize;
        var displayOrientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && displayOrientation == Microsoft.Maui.Devices.DisplayOrientation.Landscape)
        {
            Emailpopup.Size = mediumSize;
        }
        else
        {
            Emailpopup.Size = mediumSize;
        }
    }

    /// <summary>
    /// Sets the initial size with a fixed height of 200. Phones use the medium popup width, and
    /// every other idiom uses a width of 480.
    /// </summary>
    private void PopupSize()
    {
        var mediumSize = Radius360XGlobal.MediumPopupSize;
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
        {
            var tempSize = new Microsoft.Maui.Graphics.Size(mediumSize.Width, 200);
            Emailpopup.Size = tempSize;
        }
        else
        {
            var tempSize = new Microsoft.Maui.Graphics.Size(480, 200);
            Emailpopup.Size = tempSize;
        }
    }
    private async void EmailButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            var source = vm.EmailCollection;
            if (vm.EmailCollection == null && vm.EmailCollection.Count > 0)
            {
                await DisplayAlert.ShowAlertAsync("Alert!", "Please enter email Id.", "Ok", "");
                return;
            }
            // The entry must be non-empty and pass the "Email" check. Otherwise an alert is shown,
            // the entry is cleared and nothing is sent.
            if (!string.IsNullOrEmpty(emailEntry.Text))
            {
                if (!Radius360XGlobal.IsValid("Email", emailEntry.Text))
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "Please enter a valid email Id.", "Ok", "");
                    emailEntry.Text = "";
                    return;
                }
            }
            else
            {
                await DisplayAlert.ShowAlertAsync("Alert!", "Please enter a valid email Id.", "Ok", "");
                emailEntry.Text = "";
                return;
            }
            try
            {
                // Sending happens only with a connection. Without one, a demo-user or offline
                // toast appears and the popup stays open.
                if (Radius360XGlobal.IsConnection())
                {
                    // The company name comes from the first record for the logged-in user name. If
                    // there is none, the subject ends in "Radius360X-" with nothing after it.
                    var custHeader = MainLib.r360statsDB.GetItemsFromIdOfField("LoginUserName", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                    string companyName = "";
                    if (custHeader != null)
                    {
                        companyName = custHeader.name;
                    }
                    Generics.EmailDetail emailDetail = new Generics.EmailDetail();
                    emailDetail.Body = FormulateOrderGuideMessage();
                    // An empty body means building the link failed, so the send is abandoned
                    // before any email goes out.
                    if (string.IsNullOrEmpty(emailDetail.Body))
                    {
                        await DisplayAlert.ShowAlertAsync("Alert!", "Unable to create the order guide link.", "Ok", "");
                        return;
                    }
                    emailDetail.Subject = "Order Guide from Radius360X-" + companyName;
                    if (!string.IsNullOrEmpty(emailEntry.Text))
                    {
                        emailDetail.SendTo = emailEntry.Text;
                        Radius360XGlobal.SendEmail(emailDetail, null);
                    }

                    // The popup closes with "Send" before the success alert is shown on the main
                    // page.
                    Close("Send");
                    await Application.Current.MainPage.DisplayAlert("Success", "Email sent successfully.", "Ok");

                }
                else if (Radius360XGlobal.IsDemoUser)
                {
                    Radius360XGlobal.ShowToast("Not Allow with demo user");
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
                DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Builds an HTML anchor whose query string carries the relation ID (`SCID`), the client id
    /// (`CID`), a new GUID in "D" format (hyphenated 8-4-4-4-12 hex groups) as `UKey`, and the API
    /// name (`SName`). Any exception, including one raised when no relation matches, returns an
    /// empty string.
    /// </summary>
    private string FormulateOrderGuideMessage()
    {
        string message = string.Empty;
        try
        {
            var apiName = Radius360XGlobal.GetAPIName();
            Radius360Query radius360Query = new Radius360Query();
            var rep = radius360Query.GetSalesRep();
            var salesRepCustomerRelation = MainDefinitions.SalesRepCustomerRelationDB.GetItemsFromIdOfTwoField("SalesRepId", rep.ID, "CustomerId", CustomerId);
            message = "Click on the link to create a Sales Order from your Order Guide: <a href=' ";
            message += "https://webapp.example:4443/SalesOrder/SalesOrder?SCID=";
            message += salesRepCustomerRelation.FirstOrDefault().ID;
            message += "&CID=";
            message += MainLib.GetLoggedInClientId();
            message += "&UKey=";
            message += Guid.NewGuid().ToString("D");
            message += "&SName=";
            message += apiName;
            message += "'>Web SalesOrder</a>";
        }
        catch (Exception ex)
        {
            message = string.Empty;
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
        return message;
    }

    /// <summary>
    /// Only closes with "Send"; no message is sent from here.
    /// </summary>
    private void SmsButton_Clicked(object sender, EventArgs e)
    {
        Close("Send");
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
    }

    private void Close_Clicked(object sender, EventArgs e)
    {
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        Close("OnlyClose");
    }

    /// <summary>
    /// Lets callers close the popup with a distinct result. It does not unsubscribe itself and
    /// relies on the `Closed` handler for that.
    /// </summary>
    public void CloseOnResize()
    {
        Close("CloseOnResize");
    }
}
