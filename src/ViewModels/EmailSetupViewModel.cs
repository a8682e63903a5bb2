/*
 * Edits per-screen email notification settings stored in MainLib.EmailSetupDB for the app that
 * App.SelectedApp names. GetSetupList turns that app's enum member names into view names through
 * each member's Description attribute, and looks up one stored EmailSetup for each view name. The
 * "From Email Setting" row goes into CustomeEmail and CustomeUserName, and every other row found
 * goes into SetupList. Save and Reset ask for confirmation, write the listed rows back and reload
 * the list, while SaveEmailUser writes only the sender row. Most methods catch failures and pass
 * them to AppErrorLogs instead of rethrowing.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using BelraTro.Models;

namespace BelraTro.ViewModels;

public partial class EmailSetupViewModel : BBaseViewModel
{
    #region Properties

    /// <summary>
    /// Rows shown for editing, never including the "From Email Setting" row; GetSetupList rebuilds
    /// it after construction, Save and Reset.
    /// </summary>
    ObservableCollection<EmailSetup> setupList;

    public ObservableCollection<EmailSetup> SetupList
    {
        get { return setupList; }
        set { SetProperty(ref setupList, value, nameof(SetupList)); }
    }

    /// <summary>
    /// Enum member names for the selected app's screens; stays empty for DSD and any other unlisted
    /// app, so GetSetupList then finds no rows.
    /// </summary>
    List<string> screens;

    public List<string> Screens
    {
        get { return screens; }
        set { SetProperty(ref screens, value, nameof(Screens)); }
    }

    /// <summary>
    /// Sender address read from the "From Email Setting" row by GetSetupList and written back to it
    /// by SaveEmailUser.
    /// </summary>
    string customeEmail;

    public string CustomeEmail
    {
        get { return customeEmail; }
        set { SetProperty(ref customeEmail, value, nameof(CustomeEmail)); }
    }

    string customeUserName;

    public string CustomeUserName
    {
        get { return customeUserName; }
        set { SetProperty(ref customeUserName, value, nameof(CustomeUserName)); }
    }

    private string apps;
    public string ActiveApp
    {
        get { return apps; }
        set { SetProperty(ref apps, value, nameof(ActiveApp)); }
    }

    #endregion Properties

    #region Constructors

    public EmailSetupViewModel()
    {
        try
        {
            SetDynamicProperty(nameof(EmailSetup), "EmailSetupGrid", "");
            // The list is assigned through the dispatcher rather than inline, so SetupList is set
            // on the UI thread.
            Application.Current.Dispatcher.Dispatch(() =>
            {
                SetupList = new ObservableCollection<EmailSetup>(GetSetupList());
            });

            var emailSetupList = MainLib.EmailSetupDB.GetItemsFromIdOfField("ViewName", "From Email Setting");
            // Seeding runs only while the sender row's UserName is blank or whitespace, so a name
            // saved through SaveEmailUser is kept on later loads.
            if (emailSetupList.Any() && string.IsNullOrWhiteSpace(emailSetupList.FirstOrDefault().UserName))
            {
                var emailSetup = emailSetupList.FirstOrDefault();
                // Name and email both come from the logged-in user's record, looked up by login
                // GUID.
                emailSetup.UserName = MainLib.UsersDB.GetItem(Radius360XGlobal.GetLoginUserGUID()).UserName;
                emailSetup.EmailIds = MainLib.UsersDB.GetItem(Radius360XGlobal.GetLoginUserGUID()).Email;
                MainLib.EmailSetupDB.UpdateItem(emailSetup);
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(EmailSetupViewModel), "Constructor", "");
        }
    }

    #endregion Constructors

    #region Save

    /// <summary>
    /// After a Yes, each listed row that is still stored (matched by ID) gets a new TimeModified
    /// and SyncPending = 1 and is saved; rows whose ID is no longer in the table are skipped. The
    /// list is then reloaded so the screen shows what was stored.
    /// </summary>
    [RelayCommand]
    async Task Save()
    {
        try
        {
            bool action = await Shell.Current.DisplayAlert("", "Are you sure you wish to Save?", "Yes", "No");
            if (action)
            {
                foreach (var item in SetupList)
                {
                    // The ID match only confirms the row exists; the edited item, not data, is
                    // what gets written.
                    var data = MainLib.EmailSetupDB.GetItems().Where(x => x.ID == item.ID).FirstOrDefault();
                    if (data != null)
                    {
                        item.ID = data.ID;
                        item.TimeModified = Radius360XGlobal.FormulateDate();
                        item.ConvertDates();
                        item.SyncPending = 1;
                        MainLib.EmailSetupDB.SaveItem(item);
                    }
                }
                await Shell.Current.DisplayAlert("", "Setup Completed.", "Ok");
                SetupList = new ObservableCollection<EmailSetup>(GetSetupList());
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(EmailSetupViewModel), MethodBase.GetCurrentMethod().Name, "");
        }
    }

    #endregion Save

    #region Reset

    /// <summary>
    /// Each stored row is replaced by a fresh EmailReset object that keeps only its ID and
    /// ViewName, so fields EmailReset does not set, such as EmailIds and UserName, are not carried
    /// over from the stored row.
    /// </summary>
    [RelayCommand]
    async Task Reset()
    {
        try
        {
            bool action = await Shell.Current.DisplayAlert("", "Are you sure you wish to Reset?", "Yes", "No");
            if (action)
            {
                foreach (var item in SetupList)
                {
                    var data = MainLib.EmailSetupDB.GetItems().Where(x => x.ID == item.ID).FirstOrDefault();
                    if (data != null)
                    {
                        var reset = EmailReset();
                        reset.ID = data.ID;
                        reset.ViewName = data.ViewName;
                        reset.ConvertDates();
                        MainLib.EmailSetupDB.SaveItem(reset);
                    }
                    // The list is reloaded after each row rather than once at the end; the loop
                    // keeps enumerating the collection it started with, because assigning
                    // SetupList swaps the reference and leaves that collection unchanged.
                    SetupList = new ObservableCollection<EmailSetup>(GetSetupList());
                }
                await Shell.Current.DisplayAlert("", "Reset Done.", "Ok");
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(EmailSetupViewModel), MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Both fields must be non-blank, otherwise the user is asked to check them and nothing is
    /// written. With valid input only the first "From Email Setting" row is updated; if no such row
    /// exists, nothing is saved and no message appears.
    /// </summary>
    [RelayCommand]
    async void SaveEmailUser()
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(CustomeUserName) && !string.IsNullOrWhiteSpace(CustomeEmail))
            {
                var eMailSetting = MainLib.EmailSetupDB.GetItemsFromIdOfField("ViewName", "From Email Setting");
                if (eMailSetting.Any())
                {
                    var emailSettings = eMailSetting.FirstOrDefault();
                    emailSettings.EmailIds = CustomeEmail;
                    emailSettings.UserName = CustomeUserName;
                    MainLib.EmailSetupDB.UpdateItem(emailSettings);
                    await Shell.Current.DisplayAlert("", "Email and user changes save successfully. ", "Ok");
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("", "Please Check email and user Name", "Ok");
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(EmailSetupViewModel), MethodBase.GetCurrentMethod().Name, "");
        }
    }

    #endregion Reset

    #region RelayCommand

    [RelayCommand]
    async Task SaveUserEmailDetail()
    {
        await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
    }

    #endregion RelayCommand

    #region Methods

    /// <summary>
    /// Example: with App.SelectedApp = SFA, each EnumSFAEmailScreens name becomes its Description
    /// text, and the first table row whose ViewName equals it is taken; a name with no stored row
    /// is skipped. IsVisibleNoData starts false and turns true when no rows besides the sender row
    /// were found, which is always the case for DSD.
    /// </summary>
    ObservableCollection<EmailSetup> GetSetupList()
    {
        var emailSetups = new ObservableCollection<EmailSetup>();
        try
        {
            IsVisibleNoData = false;
            Screens = new List<string>();
            switch (App.SelectedApp)
            {
                case AppType.SFA:
                    Screens = Enum.GetNames(typeof(EnumSFAEmailScreens)).ToList();
                    break;
                case AppType.RM:
                    Screens = Enum.GetNames(typeof(EnumRMEmailScreens)).ToList();
                    break;
                case AppType.LOADER:
                    Screens = Enum.GetNames(typeof(EnumLoaderEmailScreens)).ToList();
                    break;
                case AppType.DSD:
                default:
                    break;
            }

            foreach (var item in Screens)
            {
                string viewName = "";
                switch (App.SelectedApp)
                {
                    case AppType.SFA:
                        viewName = GetSFAViewName(item);
                        break;
                    case AppType.RM:
                        viewName = GetRMViewName(item);
                        break;
                    case AppType.LOADER:
                        viewName = GetLoaderViewName(item);
                        break;
                }

                var data = MainLib.EmailSetupDB.GetItems().Where(x => x.ViewName == viewName).FirstOrDefault();
                // The sender row is diverted into the two text properties instead of the list.
                if (data != null && data.ViewName == "From Email Setting")
                {
                    CustomeEmail = data.EmailIds;
                    CustomeUserName = data.UserName;
                }
                else if (data != null)
                    emailSetups.Add(data);
            }
            if (emailSetups.Count() <= 0)
                IsVisibleNoData = true;
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(EmailSetupViewModel),
                 MethodBase.GetCurrentMethod().Name, "");
        }
        return emailSetups;
    }

    /// <summary>
    /// Reflects on the EnumRMEmailScreens member with the given name, keeping only members declared
    /// on the enum itself, and returns its Description text. An unknown name or a member without a
    /// Description attribute throws inside the try, which is logged, and an empty string is
    /// returned.
    /// </summary>
    public static string GetRMViewName(string viewName)
    {
        string value = "";
        try
        {
            var type = typeof(EnumRMEmailScreens);
            var memInfo = type.GetMember(viewName.ToString()).Where(m => m.DeclaringType == type);
            value = ((DescriptionAttribute)memInfo.First().GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name,
                            "");
        }
        return value;
    }

    /// <summary>
    /// Same lookup as GetRMViewName, but an unknown name returns an empty string without an
    /// exception; a member lacking a Description attribute still ends in the catch block.
    /// </summary>
    public static string GetSFAViewName(string viewName)
    {
        string value = "";
        try
        {
            var type = typeof(EnumSFAEmailScreens);
            var memInfo = type.GetMember(viewName.ToString()).Where(m => m.DeclaringType == type).FirstOrDefault();
            if (memInfo != null)
            {
                value = ((DescriptionAttribute)memInfo.GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name,
                            "");
        }
        return value;
    }

    /// <summary>
    /// Same as GetSFAViewName, but for EnumLoaderEmailScreens.
    /// </summary>
    public static string GetLoaderViewName(string viewName)
    {
        string value = "";
        try
        {
            var type = typeof(EnumLoaderEmailScreens);
            var memInfo = type.GetMember(viewName.ToString()).Where(m => m.DeclaringType == type).FirstOrDefault();
            if (memInfo != null)
            {
                value = ((DescriptionAttribute)memInfo.GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name,
                            "");
        }
        return value;
    }

    /// <summary>
    /// Builds the default row used by Reset: email, SMS and user notifications on, customer and
    /// driver off, marked for sync and stamped with the current time. ID and ViewName are left for
    /// the caller to fill.
    /// </summary>
    public static EmailSetup EmailReset()
    {
        EmailSetup emailSetup = new EmailSetup();
        try
        {
            emailSetup.SyncPending = 1;
            emailSetup.TimeModified = Radius360XGlobal.FormulateDate();
            emailSetup.IsCustomer = false;
            emailSetup.IsDriver = false;
            emailSetup.IsEmail = true;
            emailSetup.IsSms = true;
            emailSetup.IsUser = true;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
        return emailSetup;
    }
    #endregion Methods
}
