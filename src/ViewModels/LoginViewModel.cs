using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json.Linq;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.Services;

namespace BelraTro.ViewModels;

/// <summary>
/// Signs in through the sign-in service, stores the user's program row and API host, gets the token,
/// loads the tables and opens the shell.
/// </summary>
public partial class LoginViewModel : BBaseViewModel
{
    public static bool g_IsSFA;
    public static bool g_IsRM;

    /// <summary>
    /// The tables of UpdateDataCommon's sync list, in its order (AppErrorLog is upload-only).
    /// </summary>
    static readonly GenericItem[] firstLoadTables = UpdateDataCommon._allSyncTables.Where(t => t is not AppErrorLog).ToArray();

    [ObservableProperty]
    string userName;

    [ObservableProperty]
    string password;

    public LoginViewModel()
    {
        try
        {
            // A returning user: the login named at start or before log-out, else the program row marked current.
            UserName = Radius360XGlobal.GetLoginUserName();
            if (string.IsNullOrEmpty(UserName))
            {
                UserName = MainLib.ProgramDB.GetItemsFromIdOfField("iscurrentuser", "1")?.FirstOrDefault()?.loginusername;
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(LoginViewModel), "Constructor");
        }
    }

    [RelayCommand]
    async Task SignIn()
    {
        try
        {
            if (string.IsNullOrWhiteSpace(UserName))
            {
                await Application.Current.MainPage.DisplayAlert("Alert!", "Please enter user name.", "Ok");
                return;
            }
            if (string.IsNullOrEmpty(Password))
            {
                await Application.Current.MainPage.DisplayAlert("Alert!", "Please enter password.", "Ok");
                return;
            }
            if (!Radius360XGlobal.IsConnection())
            {
                await Application.Current.MainPage.DisplayAlert("Alert!", "Please connect to the internet to perform this operation.", "Ok");
                return;
            }
            IsActivityInProgres = true;
            string name = UserName.Trim();
            UserProgram stored = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", name)?.FirstOrDefault();
            Radius360XGlobal.SetProgramId(stored?.ID ?? "");
            JObject reply = await PostSignIn(name, Password);
            if (string.IsNullOrEmpty(reply["ServerName"]?.ToString()))
            {
                await Fail("Alert!", reply["Message"]?.ToString() ?? "Invalid user name or password.");
                return;
            }

            // The program id, the login name (which names this user's master database, opened as App() does)
            // and the password, kept encrypted where encrytedPwd and the aux password are read.
            string programId = reply["ProgramId"]?.ToString();
            Radius360XGlobal.SetProgramId(!string.IsNullOrEmpty(programId) ? programId : stored?.ID ?? Radius360XGlobal.GetNewGUID());
            Radius360XGlobal.tempProgramId = Radius360XGlobal.GetProgramId();
            Radius360XGlobal.SetLoginUserName(name);
            Radius360XGlobal.encrytedPwd = EncryptionDycryptionManager.Encrypt(Password);
            Radius360XGlobal.SetLoginUserPassword(Radius360XGlobal.encrytedPwd);
            Radius360XGlobal.SetLoginUserAuxPassword(Radius360XGlobal.encrytedPwd);
            MainLib.CloseMasterDatatables();
            App.AppInitializeMainLib();
            Radius360XGlobal.HoldUserProramData(reply);
            UpdateDataCommon.SetUserProramData();

            // The token: ResetToken stages its POST in the shared request map, which only the
            // UpdateDataCommon constructor allocates.
            new UpdateDataCommon();
            Radius360XGlobal.SetLoginSecurityToken("");
            HttpService.ResetToken();
            for (int i = 0; i < 300 && string.IsNullOrEmpty(Radius360XGlobal.GetLoginSecurityToken()); i++)
            {
                await Task.Delay(100);
            }
            if (string.IsNullOrEmpty(Radius360XGlobal.GetLoginSecurityToken()))
            {
                await Fail("Error", "Could not get a security token from the server. Please try again.");
                return;
            }

            // Rows a returning user left unsent go up first; then every table is read in full.
            // The server's sync status is read before the tables, so the dates it gives the
            // next sync are no later than the rows loaded here.
            await Task.Run(() => UpdateDataCommon.HTTP_BULK_PUT(firstLoadTables, false));
            string syncStatus = await HttpService.GetFromServer(nameof(Radius360SyncStatus));
            foreach (GenericItem table in firstLoadTables)
            {
                string response = await HttpService.HTTP_GET_ALL(table.m_sAPITableName, table.m_sRadiusSyncTableName);
                if (response == null)
                {
                    await Fail("Error", "Sync failed, your internet is not stable or very slow. Please try again. Or please try to move to a better Internet location and try again.");
                    return;
                }
                if (response.Length > 0)
                {
                    UpdateDataCommon.ModifiedDate_Reset(table.m_sTableName, response, "Item Changed");
                }
            }

            // The client row and the SqliteInit folder came with the first load's database package
            // (NativeService.ProcessSqliteFile); the sync list leaves them out.
            Directory.CreateDirectory(Path.Combine(new NativeService().GetPath(), "SqliteInit"));
            string clients = await HttpService.GetFromServer(nameof(Client));
            if (!string.IsNullOrEmpty(clients))
            {
                HttpService.Full_Reset_LocalDB(nameof(Client), clients);
            }
            // As after the first load's database package: the server's sync status becomes the local one.
            if (!string.IsNullOrEmpty(syncStatus))
            {
                HttpService.Full_Reset_LocalDB(nameof(Radius360SyncStatus), syncStatus);
                Radius360XGlobal.ProcessInstallOperations();
            }

            UpdateDataCommon.SetCurrentUserAndTokenData(Radius360XGlobal.GetLoginSecurityToken());
            new DBR360Stats().Set1UserNow(name, Radius360XGlobal.GetLoginUserGUID(), "");
            SetRoles();
            Radius360XGlobal.IsMenuItemChanged = true;
            Application.Current.Dispatcher.Dispatch(() =>
            {
                Application.Current.MainPage = new AppShell();
            });
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(LoginViewModel), nameof(SignIn));
            await Fail("Error", "Sign in failed. Please try again.");
        }
        finally
        {
            IsActivityInProgres = false;
        }
    }

    async Task Fail(string title, string message)
    {
        IsActivityInProgres = false;
        await Application.Current.MainPage.DisplayAlert(title, message, "Ok");
    }

    /// <summary>
    /// Posts the form the code sends to UserLoginNEW (HttpService.CheckProgramIdFromUserManagment) to the
    /// sign-in host. Returns the JSON reply, or {"Message": ...} when the reply is not a JSON object.
    /// </summary>
    static async Task<JObject> PostSignIn(string name, string pwd)
    {
        string salt;
        using (SHA512 hash = SHA512.Create())
        {
            salt = Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(pwd))).Substring(0, 10);
        }
        string form = "UserName=" + Uri.EscapeDataString(name) + "&Password=" + Uri.EscapeDataString(pwd) + "&AppID=7&Salt=" + salt + "&RequestedProgramId=" + Radius360XGlobal.GetProgramId()
            + "&DeviceName=" + Environment.UserName + "&AppVersion=" + MainLib.APPLICATION_VERSION + "&IsProgramIdConfirmed=0&IsProgramIdMatched=0";
        using (var client = new HttpClient(new NativeMessageHandler()))
        {
            client.BaseAddress = new Uri("https://" + Radius360XGlobal.GetServerName());
            client.Timeout = TimeSpan.FromMilliseconds(200000);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            using (HttpContent content = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"))
            {
                using (HttpResponseMessage response = await client.PostAsync("Auth/WebServices/AuthLogin.asmx/UserLoginNEW", content))
                {
                    string text = await response.Content.ReadAsStringAsync();
                    try
                    {
                        return JObject.Parse(text);
                    }
                    catch (Exception)
                    {
                        return new JObject { ["Message"] = string.IsNullOrWhiteSpace(text) ? response.ReasonPhrase : text };
                    }
                }
            }
        }
    }

    /// <summary>
    /// The role flags as NativeService and SetUpViewModel set them, and the mode the shell opens in:
    /// Sales Rep if the user has that role, else Driver, else Loader.
    /// </summary>
    static void SetRoles()
    {
        User user = Radius360XGlobal.GetLoginUser();
        List<UserRole> roles = MainDefinitions.UserRoleDB.GetItems()?.Where(r => user != null && r.TMID == user.TMID && r.ClientId == user.UMClientID).ToList()
            ?? new List<UserRole>();
        g_IsSFA = roles.Any(r => r.Application == "SFA");
        g_IsRM = roles.Any(r => r.Application == "RM");
        App.SelectedApp = roles.Any(r => r.AppId == (int)AppType.SFA) ? AppType.SFA
            : roles.Any(r => r.AppId == (int)AppType.RM) ? AppType.RM
            : roles.Any(r => r.AppId == (int)AppType.LOADER) ? AppType.LOADER : AppType.SFA;
    }
}
