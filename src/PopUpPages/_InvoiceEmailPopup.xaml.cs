/*
 * A popup that gathers recipient addresses and emails a document body to them, with an optional
 * PDF attachment and alternate view. The constructor shows the signed-in user's email, maps the
 * caller's view name to a per-app setup key and preloads the addresses saved for that key and
 * customer into the view model. The add and delete handlers edit the view model's EmailCollection.
 * The send handler merges that collection into SendToEmailList, builds an EmailDetail and sends it
 * only while a connection is available.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using BelraTro.ViewModels;
using BelraTro.Generics;
using System.Collections.Generic;
using System.Reflection;
using BelraTro.Models;
using System.Net.Mail;
using Microsoft.AppCenter.Analytics;
using static BelraTro.MainLib;
using EmailAttachment = BelraTro.Generics.EmailAttachment;

namespace BelraTro.PopUpPages;
public partial class InvoiceEmailPopup : Popup
{
    /// <summary>
    /// Passed in by the caller and sent unchanged as the email body.
    /// </summary>
    string _EmailBody; 
    string _InvoceNo;
    /// <summary>
    /// The view name after app-specific mapping; the send handler compares it with "Invoices" to
    /// choose the document type.
    /// </summary>
    string _ViewName;
    EmailPopUpViewModel vm;
    /// <summary>
    /// Set only when the caller passes a view; it is forwarded to SendEmail together with the
    /// detail.
    /// </summary>
    AlternateView alterView;
    /// <summary>
    /// PDF bytes; when not null they become the message's only attachment.
    /// </summary>
    byte[] ByteArray;
    /// <summary>
    /// Starts as the saved addresses for the view and customer; sending appends any entered
    /// addresses that are not already present.
    /// </summary>
    public List<string> SendToEmailList { get; set; }

    public InvoiceEmailPopup(string Body,string Invoienumber, string customerId, AlternateView view = null, string viewName = "", byte[] byteArray = null)
    {
        InitializeComponent();
        var suer = ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName());
        userEmail.Text = suer.FirstOrDefault().Email;
        // The same instance is both the binding context and the field, so the handlers edit the
        // collection the XAML shows.
        BindingContext = vm = new EmailPopUpViewModel();
        if (view != null)
        {
            alterView = view;
        }
        _EmailBody = Body;
        _InvoceNo = Invoienumber;
        ByteArray = byteArray;
        PopupSize();

        #region for save send email to list
        // Each listed app type translates the view name into its own setup key; any other app type
        // keeps the name as passed.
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
        _ViewName = viewName;

        #endregion

        // Saved recipients are looked up with the mapped name, not the caller's original one.
        SendToEmailList = Radius360XGlobal.CheckSetupEmail(viewName, customerId);
        vm.EmailList = SendToEmailList;
        vm.SetItemSource();
        ByteArray = byteArray;
    }
    /// <summary>
    /// Phones keep the medium width with a height of 310, tablets get 480 by 310, and other idioms
    /// get 480 by 318. On phones and tablets the email container is 10 narrower than the popup, so
    /// a tablet's container is 470 wide.
    /// </summary>
    void PopupSize()
    {
        var size = Radius360XGlobal.MediumPopupSize;
        var device = DeviceInfo.Current;
        invoiceEmailPopupSize.Size = size;
        if (device.Idiom == DeviceIdiom.Phone)
        {
            var popupSize = new Microsoft.Maui.Graphics.Size(size.Width, 310);
            FlexEmailContainer.WidthRequest = popupSize.Width - 10;
            invoiceEmailPopupSize.Size = popupSize;
        }
        else if (device.Idiom == DeviceIdiom.Tablet)
        {
            var popupSize = new Microsoft.Maui.Graphics.Size(480, 310);
            FlexEmailContainer.WidthRequest = popupSize.Width - 10;
            invoiceEmailPopupSize.Size = popupSize;
        }
        else
        {
            var popupSize = new Microsoft.Maui.Graphics.Size(480, 318);
            invoiceEmailPopupSize.Size = popupSize;
        }
    }
    private void Close_Clicked(object sender, EventArgs e)
    {
        Close();
    }
    /// <summary>
    /// Resets the popup to the medium size in either orientation.
    /// </summary>
    private void Current_MainDisplayInfoChanged(object sender, Microsoft.Maui.Devices.DisplayInfoChangedEventArgs e)
    {
        var size = Radius360XGlobal.MediumPopupSize;
        var popupSize = Radius360XGlobal.PopupSize;
        var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;

        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && orientation == DisplayOrientation.Landscape)
        {
            invoiceEmailPopupSize.Size = size;
        }
        else
        {
            invoiceEmailPopupSize.Size = size;
        }
    }
    private string FormulateOrderGuideMessage()
    {
        return "";
    }

    /// <summary>
    /// Requires at least one entered address and a connection, then builds the subject, attachment
    /// and recipient list before sending.
    /// </summary>
    private async void EmailButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Without a saved or entered recipient there is no one to send to.
            if (vm.EmailCollection == null || vm.EmailCollection.Count == 0)
            {
                await DisplayAlert.ShowAlertAsync("Alert!", "Please enter email Id.", "Ok", "");
            }
            else
            {
                try
                {
                    if (Radius360XGlobal.IsConnection())
                    {
                        // The company name comes from the stats record for the login user and
                        // stays empty if none is found; it ends the subject.
                        var musr = r360statsDB.GetItemsFromIdOfField("LoginUserName", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                        string companyName = "";
                        if (musr != null) companyName = musr.name;
                        // The Invoices view always yields "Invoice". Otherwise the client option
                        // text is used, falling back to "Sales Order" when it is empty. For
                        // example, an Invoices view attaches "Invoice.pdf" and its subject starts
                        // with "Invoice".
                        string doctype = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.SOPDF_HEADER_TXT).ToString();
                        if (_ViewName == "Invoices")
                        {
                            doctype = "Invoice";
                        }
                        else if (string.IsNullOrEmpty(doctype))
                        {
                            doctype = "Sales Order";
                        }
                        EmailDetail emailDetail = new();

                        if (ByteArray != null)
                        {
                            var _EmailAttachment = new EmailAttachment()
                            {
                                Attachment = ByteArray,
                                AttachmentName = doctype + ".pdf"
                            };
                            emailDetail.LstAttachment = new List<EmailAttachment>();
                            emailDetail.LstAttachment.Add(_EmailAttachment);
                        }
                        emailDetail.Body = _EmailBody;

                        emailDetail.Subject = doctype + " from GalreNix-" + companyName;
                        // Merging skips duplicates: saved [a] plus entered [a, b] gives [a, b].
                        if(SendToEmailList == null)
                        {
                            SendToEmailList = new List<string>();
                        }
                        foreach(var item in vm.EmailCollection)
                        {
                            if (!SendToEmailList.Contains(item.EmailId))
                            {
                                SendToEmailList.Add(item.EmailId);
                            }
                        }

                        if (SendToEmailList != null && SendToEmailList.Count > 0)
                        {
                            // A single recipient goes to SendTo, and several go to SendToList.
                            if(SendToEmailList.Count() == 1)
                            {
                                emailDetail.SendTo = SendToEmailList.FirstOrDefault();

                            }
                            else
                            {
                                emailDetail.SendToList = SendToEmailList;
                            }
                            // SendEmail sends on its own thread and reports nothing back, so the
                            // popup closes with "Send" and reports success once it is handed over.
                            Radius360XGlobal.SendEmail(emailDetail, alterView);
                        }
                        Close("Send");
                        await Application.Current.MainPage.DisplayAlert("Success", "Email sent successfully.", "Ok");
                    }
                    else
                    {
                        // Offline, demo users see a different toast from other users, and the
                        // popup stays open.
                        if (Radius360XGlobal.IsDemoUser)
                            Radius360XGlobal.ShowToast("Not Allow with demo user");
                        else
                            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged with the class and method names only; no alert is shown
                    // and the popup stays open.
                    BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                }
            }

        }
        catch (Exception ex)
        {

            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// A valid address is added to the collection and the entry is cleared. An invalid one clears
    /// the entry and raises an alert. Empty input raises the same alert but leaves the entry as it
    /// is. The alerts are not awaited.
    /// </summary>
    private void OnAddEmailClicked(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(emailEntry.Text))
        {
            // Add content to the list
            if (Radius360XGlobal.IsValid("Email", emailEntry.Text))
            {
                var emaildata = new EmailModel();
                emaildata.EmailId = emailEntry.Text;
                vm.EmailCollection.Add(emaildata);
                emailEntry.Text = "";
            }
            else
            {
                var response = Shell.Current.DisplayAlert("Alert!", "Please enter a valid Email Id", "OK");
                emailEntry.Text = "";
            }
        }
        else
        {
            var response = Shell.Current.DisplayAlert("Alert!", "Please enter a valid Email Id", "OK");
           
        }

    }
    private void OnDeleteEmailClicked(object sender, EventArgs e)
    {
        // Each row's delete button carries its own EmailModel as the CommandParameter, so removing
        // it takes that row off the bound list.
        var email = (sender as Button).CommandParameter as EmailModel;
        vm.EmailCollection.Remove(email);
    }
}
