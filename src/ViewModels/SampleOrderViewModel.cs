/*
 * Builds a query-string URL for an SMS portal page from user, client and permission values read
 * from Radius360XGlobal, and stores it in the observable SMSUrl property so that bound views pick
 * up the new address. The constructor builds it once. ReloadContent can be called again to rebuild
 * it after those global values change. Any exception during building is logged and leaves SMSUrl
 * at its previous value.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BelraTro.ViewModels
{
    public partial class SampleOrderViewModel : BBaseViewModel
    {
        /// <summary>
        /// The toolkit's source generator turns this field into a public SMSUrl property that
        /// raises change notifications when it is set.
        /// </summary>
        [ObservableProperty]
        private string sMSUrl;

        public SampleOrderViewModel()
        {
            ReloadContent();
        }

        /// <summary>
        /// Percent-encodes a value for use in a query string; null or empty input is returned
        /// unchanged, so a null email appends nothing.
        /// </summary>
        private static string Enc(string value)
        {
            return string.IsNullOrEmpty(value) ? value : System.Uri.EscapeDataString(value);
        }

        public void ReloadContent()
        {
            try
            {
                System.Text.StringBuilder URL = new System.Text.StringBuilder();

                URL.Append("https://sms.portal.example/Home/IndexWithoutlogin?Display_Name=");
                // Display name is checked with IsNullOrEmpty rather than IsNullOrWhiteSpace, so a
                // whitespace-only name is kept and encoded instead of replaced.
                URL.Append(Enc(!string.IsNullOrEmpty(Radius360XGlobal.Get_Display_Name()) ? Radius360XGlobal.Get_Display_Name() : "DEMO"));

                URL.Append("&Email=");
                URL.Append(Enc(Radius360XGlobal.Get_Email()));

                URL.Append("&UserName=");
                URL.Append(Enc(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_UserName()) ? Radius360XGlobal.Get_UserName() : "DEMO"));

                URL.Append("&Company_Name=");
                URL.Append(Enc(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_Company_Name()) ? Radius360XGlobal.Get_Company_Name() : "Demo Client Wine"));

                URL.Append("&Role=");
                // From here on, values are appended as they are, without Enc; blank role, client
                // ID, team member ID and flags fall back to fixed literals.
                URL.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.um_Role) ? Radius360XGlobal.um_Role : "Client");

                URL.Append("&ClientID=");
                URL.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_ClientID()) ? Radius360XGlobal.Get_ClientID() : "78");

                URL.Append("&TeamMemberID=");
                URL.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.Get_TeamMemberID()) ? Radius360XGlobal.Get_TeamMemberID() : "1146");

                URL.Append("&AccType=");
                // AccType, the permissions, the plan and the server name have no fallback and are
                // appended directly.
                URL.Append(Radius360XGlobal.Get_AccType());

                URL.Append("&RoleForApp=1");

                URL.Append("&IsClient=");
                URL.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.um_IsClient) ? Radius360XGlobal.um_IsClient : "0");

                URL.Append("&IsTeamMember=");
                URL.Append(!string.IsNullOrWhiteSpace(Radius360XGlobal.um_IsTeamMember) ? Radius360XGlobal.um_IsTeamMember : "1");

                URL.Append("&IsEmailConfirm=1");

                URL.Append("&IsAuthenticated=1&Response=AUTHENTICATED");

                URL.Append("&AddPermission=");
                URL.Append(Radius360XGlobal.Get_AddPermission());

                URL.Append("&EditPermission=");
                URL.Append(Radius360XGlobal.Get_EditPermission());

                URL.Append("&Subscription_Plan=");
                URL.Append(Radius360XGlobal.Get_Subscription_Plan());

                URL.Append("&ServerName=");
                URL.Append(Radius360XGlobal.GetAPIName());

                // SMSUrl is assigned only once the whole string is built, so a failure partway
                // through never publishes a partial URL.
                SMSUrl = URL.ToString();
            }
            catch (System.Exception ex)
            {
                // Class and method names for the log come from reflection; the exception is not
                // rethrown.
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
}
