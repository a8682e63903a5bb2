/*
 * Builds a sign-in-free reporting URL from the current user's global session values and exposes it
 * as the web view source. ReloadContent appends each query parameter in a fixed order and
 * substitutes a preset literal when a value is blank. It then strips spaces and pipe characters
 * from the finished string and assigns it to BiUrl. Any exception is logged with the class and
 * method name rather than rethrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using BelraTro.Models;
using BelraTro.Services;
using static BelraTro.MainLib;
using System.Reflection;
using File = System.IO.File;

namespace BelraTro.ViewModels;

public partial class DashboardViewModel : BBaseViewModel
{
    /// <summary>
    /// Bound by the view; assigning a plain string works through WebViewSource's implicit
    /// conversion from string.
    /// </summary>
    [ObservableProperty]
    WebViewSource biUrl;

    public DashboardViewModel()
    {

    }

    public async void ReloadContent()
    {
        try
        {


            StringBuilder stringBuilder = new StringBuilder();

            // Display_Name uses IsNullOrEmpty, so a whitespace-only name is kept here and then
            // lost when spaces are stripped at the end.
            stringBuilder.Append("https://bireporting.example/Home/IndexWithoutlogin?Display_Name=");
            stringBuilder.Append(!string.IsNullOrEmpty(Radius360XGlobal.Get_Display_Name()) ? (Radius360XGlobal.Get_Display_Name()) : "DEMO");
            stringBuilder.Append("&Email=");
            // Email, AccType and the permission and plan values get no fallback, so a blank value
            // leaves an empty parameter such as "&Email=&UserName=".
            stringBuilder.Append(Radius360XGlobal.Get_Email());
            stringBuilder.Append("&UserName=");
            stringBuilder.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_UserName()) ? Radius360XGlobal.Get_UserName() : "DEMO");
            stringBuilder.Append("&Company_Name=");
            stringBuilder.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_Company_Name()) ? Radius360XGlobal.Get_Company_Name() : "Demo Client Wine");
            stringBuilder.Append("&Role=");
            stringBuilder.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.um_Role) ? Radius360XGlobal.um_Role : "Client");
            stringBuilder.Append("&ClientID=");
            stringBuilder.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_ClientID()) ? Radius360XGlobal.Get_ClientID() : "78");
            stringBuilder.Append("&TeamMemberID=");
            stringBuilder.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_TeamMemberID()) ? Radius360XGlobal.Get_TeamMemberID() : "1146");
            stringBuilder.Append("&AccType=");
            stringBuilder.Append(Radius360XGlobal.Get_AccType());
            stringBuilder.Append("&RoleForApp=1&IsClient=");
            stringBuilder.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.um_IsClient) ? Radius360XGlobal.um_IsClient : "0");
            stringBuilder.Append("&IsTeamMember=");
            stringBuilder.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.um_IsTeamMember) ? Radius360XGlobal.um_IsTeamMember : "1");
            stringBuilder.Append("&IsEmailConfirm=1&IsAuthenticated=1&Response=AUTHENTICATED&AddPermission=");
            stringBuilder.Append(Radius360XGlobal.Get_AddPermission());
            stringBuilder.Append("&EditPermission=");
            stringBuilder.Append(Radius360XGlobal.Get_EditPermission());
            stringBuilder.Append("&Subscription_Plan=");
            stringBuilder.Append(Radius360XGlobal.Get_Subscription_Plan());
            // Both removals run over the whole URL, parameter values included, so the fallback
            // "Demo Client Wine" is sent as "DemoClientWine".
            BiUrl = stringBuilder.Replace(" ", "").Replace("|", "").ToString();

            await SetPending();

        }
        catch (Exception ex)
        {
            // On failure BiUrl keeps its previous value.
            AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
        }
    }
}
