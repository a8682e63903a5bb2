/*
 * Holds process-wide session state and shared helpers as static members: the signed-in user's
 * profile, credentials and token, server and API host names, the demo flag, rounding settings,
 * popup sizes and mail settings. Every value lives in a static field shared by all callers and
 * threads, so the setters that run at sign-in must come before anything reads the matching
 * getters. Several helpers read client options from the local ClientOption table through IsAllow
 * and GetClientOptionData. For that reason SetRoundUpDigits and SetAllProductPriceOption only take
 * effect once that table is loaded and they are called. Other helpers clean numeric text typed
 * into entries, build format strings for prices and totals, clamp ordered quantities against stock
 * and raise alerts. The rest copy sync status rows to a local table and send mail over SMTP on a
 * background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Text;
using System.Timers;
using BelraTro.Helpers;
using BelraTro.Models;
using static BelraTro.MainLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using BelraTro.Generics;
using CommunityToolkit.Maui.Alerts;
using System.Reflection;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core;
using Newtonsoft.Json.Linq;
namespace BelraTro
{
    public class Radius360XGlobal
    {
        public static bool IsUpdateStart = false;
        public static bool ShouldUpdateAgain = false;

        /// <summary>
        /// Created by the first constructor call and then reused by every later instance, because
        /// the constructor only creates it while it is still null.
        /// </summary>
        private static NativeService nativeService;
        private static System.Timers.Timer aTimer;

        public static bool IsLoggedIn = false;

        /// <summary>
        /// Profile of the signed-in user, filled through the Set_ methods and read back through the
        /// Get_ methods; being static, one set of values serves the whole process and is
        /// overwritten by the next sign-in.
        /// </summary>
        public static string um_Display_Name;
        public static string um_Email;
        public static string um_UserName;
        public static string um_Company_Name;
        public static string um_Role;
        public static string um_ClientID;
        public static string um_TeamMemberID;
        public static int um_AccType;
        public static int um_RoleForApp;
        /// <summary>
        /// Declared int, but Set_Subscription_Plan stores only the low byte of its argument, so
        /// this stays within 0 to 255.
        /// </summary>
        public static int um_Subscription_Plan;
        public static string um_IsClient;
        public static string um_IsTeamMember;
        public static byte um_IsEmailConfirm;
        public static byte um_IsAuthenticated;
        public static string um_Response;
        /// <summary>
        /// Add and edit permissions are kept as bytes; their setters cut the int argument to its
        /// low byte and the getters widen it back to int.
        /// </summary>
        public static byte um_AddPermission;
        public static byte um_EditPermission;
        /// <summary>
        /// Three database name slots; the constructor fills one instance per Radius360XGlobal
        /// object with fixed layout, master and program names.
        /// </summary>
        public class dbNames
        {
            public string layout;
            public string master;
            public string program;
        }
        public static string um_ConnectionString;
        public static string um_ServerName;

        public static string um_SFATemplate;

        public static string GUID;

        /// <summary>
        /// SMTP host used by EmailSend, read once at type initialization from an environment
        /// variable, with a built-in host when the variable is absent.
        /// </summary>
        private static string _MailServer = Environment.GetEnvironmentVariable("BELRATRO_SMTP_HOST") ?? "smtp.mailgun.org";
        private static string _MailDomain = String.Empty;

        private static string _MailFrom = "ErrorReport@vendor.example";
        public static string _MailTo = String.Empty;
        /// <summary>
        /// SMTP port from an environment variable; when the variable is missing or not a valid
        /// integer, TryParse fails and 587 is used. Example: "2525" gives port 2525 and "abc" gives
        /// 587.
        /// </summary>
        private static int _MailPort = int.TryParse(Environment.GetEnvironmentVariable("BELRATRO_SMTP_PORT"), out int port) ? port : 587;
        public static string tempProgramId = "";

        private static string _MailUser = "information@vendor.example";

        /// <summary>
        /// Starting sender text for EmailSend, replaced there by the user's email or by the email
        /// setup row when those exist.
        /// </summary>
        public const string SendFrom = "support@vendor.example";
        /// <summary>
        /// From address EmailSend uses when the signed-in user has no email on record.
        /// </summary>
        private const string NoReply = "noreply@vendor.example";
        private static string _DocMailAddress = "documents@vendor.example";
        private static string _MailPassword = "<MAIL_PASSWORD>";
        private static string _ClientName = String.Empty;
        public static string Poweredby = "Powered by Vendor Software- www.vendor.example";

        public static string sAlertMessage = "Email has been sent.";
        public static string sAlertBlankMessage = "Please enter email.";

        // The mail account's password is a setting, not part of the program.
        static readonly string password = Environment.GetEnvironmentVariable("BELRATRO_SMTP_PASSWORD");
        /// <summary>
        /// Account name paired with the environment-supplied password for SMTP authentication in
        /// EmailSend.
        /// </summary>
        const string username = "information@vendor.example";
        /// <summary>
        /// Holds the JObject passed to HoldUserProramData until GetUserProgramHoldData reads it;
        /// the reference itself is kept, so later edits to that object are seen by the reader, and
        /// each new hold replaces the previous one.
        /// </summary>
        private static JObject obj;

        /// <summary>
        /// In-memory sign-in details written by the SetLogin methods; they live for the whole
        /// process unless a setter replaces them.
        /// </summary>
        private static string mg_sUsersPassword = "";
        private static string mg_sUsersAuxPassword = "";
        private static string mg_sUsersName = "";
        private static string mg_sProgramId = "";

        /// <summary>
        /// Sign-in host read from an environment variable at type initialization; SERVER_NAME
        /// starts equal to it, and ResetToDefaultServer copies it back after SERVER_NAME has been
        /// changed.
        /// </summary>
        public static string _defaultServerName = Environment.GetEnvironmentVariable("BELRATRO_SIGNIN_HOST") ?? "myaccount.vendor.example/";
        public static string SERVER_NAME = _defaultServerName;

        /// <summary>
        /// API host returned by GetAPIName; SetAPIName replaces it for every later caller in the
        /// process.
        /// </summary>
        private static string API_NAME = "apione.vendor.example";

        public static string EnvironmentMode = "Development";

        private static string mg_sToken = "";
        private static string mg_sUsersGUID = "";
        /// <summary>
        /// Start as empty objects, so GetLoginUser returns an instance even before SetLoginUser
        /// runs, unless SetLoginUser is later given null.
        /// </summary>
        private static User mg_sUser = new User();
        private static SalesRep mg_salesRep = new SalesRep();

        /// <summary>
        /// Numeric codes for the three database kinds named in dbNames: layout 1, master 2, program
        /// 3.
        /// </summary>
        public const int LAYOUT = 1;
        public const int MASTER = 2;
        public const int PROGRAM = 3;

        /// <summary>
        /// Shared string constants for describing HTTP requests; because they are const, their
        /// values are copied into calling code at compile time, so changing one requires those
        /// callers to be rebuilt.
        /// </summary>
        public const string HTTP_INTERNET_SERVICE_TYPE = "HTTP_SERVICE_TYPE";
        public const string HTTP_INTERNET_CONTENT_DATA = "HTTP_CONTENT";

        public const string HTTP_INTERNET_SERVICE_POST = "POST";
        public const string HTTP_INTERNET_SERVICE_HTTPS_POST = "HTTPS_POST";
        public const string HTTP_INTERNET_SERVICE_PUT = "PUT";
        public const string HTTP_INTERNET_SERVICE_GET = "GET";

        public const string HTTP_INTERNET_SERVICE_GET_BYTES = "GET_BYTES";
        public const string HTTP_INTERNET_SERVICE_BYTES_NAME = "BYTES_NAME";
        public const string HTTP_INTERNET_SERVICE_BYTES_DATABASE = "BYTES_DATABASE";
        public const string HTTP_INTERNET_SERVICE_BYTES_APPLICATION_FILE = "BYTES_APPLICATION_FILE";
        public const string HTTP_INTERNET_SERVICE_BYTES_PRODUCTIMAGE_FILE = "BYTES_PRODUCTIMAGE_FILE";
        public const string HTTP_INTERNET_SERVICE_BYTES_ACCOUNT = "BYTES_ACCOUNT";
        public const string HTTP_INTERNET_SERVICE_BYTES_CUSTOMER = "BYTES_CUSTOMER";

        public const string HTTP_INTERNET_SERVICE_BYTES_ORDERGUIDEITEMS = "BYTES_ORDERGUIDEITEMS";
        public const string HTTP_INTERNET_SERVICE_BYTES_PRODUCT = "BYTES_PRODUCT";
        public const string HTTP_INTERNET_SERVICE_BYTES_PRICELISTS = "BYTES_PRICELISTS";
        public const string HTTP_INTERNET_SERVICE_BYTES_USERS = "BYTES_USERS";

        public const string HTTP_HEADER_CONTENT_TYPE = "Content-Type";
        public const string HTTP_HEADER_IF_MODIFIED_SINCE = "If-Modified-Since";
        public const string HTTP_HEADER_CONTENT_LENGTH = "Content-Length";
        public const string HTTP_HEADER_ACCEPT = "Accept";
        public const string HTTP_HEADER_ACCEPT_LANGUAGE = "Accept-Language";
        public const string HTTP_HEADER_ACCEPT_CHARSET = "Accept-Charset";
        public const string HTTP_HEADER_AUTHORIZATION = "Authorization";
        public const string HTTP_HEADER_CONNECTION = "Connection";
        public const string HTTP_HEADER_STOP_DOCUMENT_INDEX = "Stop-Document-Index";
        public const string HTTP_HEADER_STOP_DATA_INDEX = "Stop-Data-Index";

        /// <summary>
        /// Each instance gets its own query object from the constructor; static helpers that need
        /// one, such as CheckQtyItemSites, take it as a parameter instead.
        /// </summary>
        public Radius360Query objRadius360Query;

        /// <summary>
        /// Shared key-ordered map created by the first constructor call and used by every instance;
        /// it stays null until some instance has been constructed.
        /// </summary>
        public static SortedDictionary<string, string> requestMap;
        public static string encrytedPwd;

        public dbNames SKB;

        /// <summary>
        /// An instance carries only SKB and objRadius360Query; the static nativeService and
        /// requestMap are created on first construction, so reading them before any instance exists
        /// finds null.
        /// </summary>
        public Radius360XGlobal()
        {
            objRadius360Query = new Radius360Query();

            SKB = new dbNames();
            SKB.layout = "Radius360XLayout";
            SKB.master = "MasterSARadius360X";
            SKB.program = "ProgramSARadius360X";

            if (nativeService == null)
            {
                nativeService = new NativeService();
            }
            if (requestMap == null)
            {
                requestMap = new System.Collections.Generic.SortedDictionary<string, string>();
            }
        }


        //INTERNET RELATED PROCESSING

        public static int INTERNET_COUNT_LOCKOUT = 2000;
        public static int PROCESS_FINISHED = 0;
        public static int PROCESS_NO_ACTION = 1;
        public static int PROCESS_NOT_FINISHED = 2;

        public static string SPECIALCHARACTERSTRING = "[#@]";

        public static int mg_nUpdateTimerCount = 0;
        private static System.Timers.Timer mg_tmUpdatePollingTimer = null;
        private static System.Timers.Timer mg_tmInternetPollingTimer = null;
        private static System.Threading.Tasks.Task threadPollInternet = null;
        private static System.Threading.Tasks.Task threadHSInitServerData = null;
        public static bool mg_bPollingInternet = false;
        private static bool mg_bInitDataAction = false;

        public static string GetEnvironmentMode()
        {
            return EnvironmentMode;
        }

        /// <summary>
        /// Current UTC time in the universal sortable pattern yyyy-MM-dd HH:mm:ssZ, with whole
        /// seconds and a trailing Z; CurrentDateInUTC produces the same text.
        /// </summary>
        public static string FormulateDate()
        {
            return DateTime.UtcNow.ToString("u");
        }

        /// <summary>
        /// Unlike FormulateDate, this keeps milliseconds and carries no Z, so a reader must already
        /// know the value is UTC.
        /// </summary>
        public static string FormulateServerDate()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// Looks up the program row whose loginusername matches the current login name and returns
        /// its UpdateFrequency; when there is no matching row, the text "0" is returned instead.
        /// </summary>
        public static string GetFrequency()
        {
            var UserProgram = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();

            if (UserProgram != null)
            {
                return UserProgram.UpdateFrequency;
            }

            return "0";
        }


        /// <summary>
        /// The "u" pattern formats the given value as it is and appends Z without converting it, so
        /// a local DateTime comes out labelled as UTC with its local clock time.
        /// </summary>
        public static string FormulateDateGivenDate(DateTime dtGiven)
        {
            return dtGiven.ToString("u");
        }

        public static string GetServerName()
        {
            return SERVER_NAME;
        }

        public static void ResetToDefaultServer()
        {
            SERVER_NAME = _defaultServerName;
        }

        public static string GetAPIName()
        {
            return API_NAME;
        }

        public static void SetAPIName(string apiname)
        {
            API_NAME = apiname;
        }

        /// <summary>
        /// Returns false at once for the demo user, so demo sessions never touch the network;
        /// otherwise it sends one ICMP echo and reports true only on a Success reply.
        /// </summary>
        public static bool IsConnection()
        {
            if (IsDemoUser)
            {
                return false;
            }
            try
            {
                //Pinging to Check the whether there is a connection for internet or not
                using (Ping myPing = new Ping())
                {
                    // The target host is read from an environment variable on every call, with a
                    // public host as the fallback.
                    string host = Environment.GetEnvironmentVariable("BELRATRO_PING_HOST") ?? "google.com";
                    byte[] buffer = new byte[32];
                    // Send is synchronous, so the caller waits up to this many milliseconds when
                    // no reply comes.
                    int timeout = 1000;
                    PingOptions pingOptions = new PingOptions();
                    PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);
                    if (reply.Status == IPStatus.Success)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure to ping, such as a host name that cannot be resolved, is logged and
                // reported as no connection.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// Within this class only SetLoginUserName assigns it; SetLoginUserNameOnly changes the
        /// name and leaves this flag as it was.
        /// </summary>
        public static bool IsDemoUser = false;

        public static void Set_Display_Name(string name)
        {
            um_Display_Name = name;
        }
        public static string Get_Display_Name()
        {
            return um_Display_Name;
        }
        public static string Get_Email()
        {
            return um_Email;
        }
        public static void Set_Email(string email)
        {
            um_Email = email;
        }
        public static void Set_UserName(string name)
        {
            um_UserName = name;
        }
        public static string Get_UserName()
        {
            return um_UserName;
        }
        public static void Set_Company_Name(string name)
        {
            um_Company_Name = name;
        }
        public static string Get_Company_Name()
        {
            return um_Company_Name;
        }

        public static void Set_ClientID(string ID)
        {
            um_ClientID = ID;
        }
        public static string Get_ClientID()
        {
            return um_ClientID;
        }
        public static void Set_TeamMemberID(string ID)
        {
            um_TeamMemberID = ID;
        }
        public static string Get_TeamMemberID()
        {
            return um_TeamMemberID;
        }

        public static void Set_AccType(int type)
        {
            um_AccType = type;
        }
        public static int Get_AccType()
        {
            return um_AccType;
        }

        public static int Get_RoleForApp()
        {
            return um_RoleForApp;
        }
        /// <summary>
        /// The byte cast keeps the low 8 bits: 5 stays 5, 256 becomes 0, 300 becomes 44 and -1
        /// becomes 255.
        /// </summary>
        public static void Set_Subscription_Plan(int plan)
        {
            um_Subscription_Plan = unchecked((byte)plan);
        }
        public static int Get_Subscription_Plan()
        {
            return um_Subscription_Plan;
        }
        /// <summary>
        /// Same low-byte cut as Set_Subscription_Plan, so 1 stays 1 and 257 also becomes 1.
        /// </summary>
        public static void Set_AddPermission(int permission)
        {
            um_AddPermission = unchecked((byte)permission);
        }
        public static int Get_AddPermission()
        {
            return um_AddPermission;
        }
        public static void Set_EditPermission(int per)
        {
            um_EditPermission = unchecked((byte)per);
        }
        public static int Get_EditPermission()
        {
            return um_EditPermission;
        }

        public static void SetLoginSecurityToken(string sToken)
        {
            mg_sToken = sToken;
        }

        public static void SetLoginUserPassword(string pwd)
        {
            mg_sUsersPassword = pwd;
        }

        public static string GetLoginSecurityToken()
        {
            return mg_sToken;
        }

        public static string GetLoginUserPassword()
        {
            return mg_sUsersPassword;
        }

        public static string GetLoginUserAuxPassword()
        {
            return mg_sUsersAuxPassword;
        }
        public static void SetLoginUserAuxPassword(string sUserPassword)
        {
            mg_sUsersAuxPassword = sUserPassword;
        }

        /// <summary>
        /// Besides storing the name, this recomputes IsDemoUser: only the exact, case-sensitive
        /// name DEMO turns it on, so "demo" signs in as a normal user, and any later non-DEMO name
        /// turns demo mode off.
        /// </summary>
        public static void SetLoginUserName(string sUserName)
        {
            mg_sUsersName = sUserName;
            IsDemoUser = false;
            if (sUserName == "DEMO")
            {
                IsDemoUser = true;
            }
        }

        public static string GetLoginUserName()
        {
            return mg_sUsersName;
        }
        /// <summary>
        /// Changes the stored name but leaves IsDemoUser untouched, so a demo session stays in demo
        /// mode.
        /// </summary>
        public static void SetLoginUserNameOnly(string sUserName)
        {
            mg_sUsersName = sUserName;
        }
        public static void SetProgramId(string sProgramId)
        {
            mg_sProgramId = sProgramId;
        }

        public static string CurrentDateInUTC()
        {
            return DateTime.UtcNow.ToString("u");
        }

        /// <summary>
        /// Lower-case 36-character form: hyphen-separated groups of 8, 4, 4, 4 and 12 hex digits.
        /// </summary>
        public static string GetNewGUID()
        {
            return System.Guid.NewGuid().ToString("D");
        }
        public static void SetLoginUserGUID(string sUserGUID)
        {
            mg_sUsersGUID = sUserGUID;
        }

        public static string GetLoginUserGUID()
        {
            return mg_sUsersGUID;
        }

        /// <summary>
        /// Stores the reference as given, so later edits to that User object are seen through
        /// GetLoginUser.
        /// </summary>
        public static void SetLoginUser(User sUser)
        {
            mg_sUser = sUser;
        }

        public static User GetLoginUser()
        {
            return mg_sUser;
        }

        public static string GetProgramId()
        {
            return mg_sProgramId;
        }

        /// <summary>
        /// Builds a query for the visible, non-deleted column settings of one view and grid,
        /// ordered by OrderNumber, and runs it through MasterGridCustomDB. Each name goes into a
        /// quoted literal with every single quote doubled, so Order's becomes 'Order''s'. A null
        /// name becomes an empty literal and matches only rows whose name is an empty string.
        /// </summary>
        public static List<MasterGridCustom> GetGridPropertyList(string viewName, string gridName)
        {
            var selectSQLBuilder = new StringBuilder();
            selectSQLBuilder.Append("SELECT * From ");
            selectSQLBuilder.Append(MainLib.MasterGridCustomDB.m_sTableName);
            selectSQLBuilder.Append(" Where ");
            selectSQLBuilder.Append(MainLib.MasterGridCustomDB.m_sTableName);
            selectSQLBuilder.Append(".IsDeleted = 0 ");
            selectSQLBuilder.Append(" And ");
            selectSQLBuilder.Append(MainLib.MasterGridCustomDB.m_sTableName);
            selectSQLBuilder.Append($".PropertyIsVisible = 1 ");
            selectSQLBuilder.Append(" And ");
            selectSQLBuilder.Append(MainLib.MasterGridCustomDB.m_sTableName);
            selectSQLBuilder.Append($".ViewName = '{viewName?.Replace("'", "''")}' ");
            selectSQLBuilder.Append(" And ");
            selectSQLBuilder.Append(MainLib.MasterGridCustomDB.m_sTableName);
            selectSQLBuilder.Append($".GridName = '{gridName?.Replace("'", "''")}' ");
            selectSQLBuilder.Append(" Order by  ");
            selectSQLBuilder.Append(MainLib.MasterGridCustomDB.m_sTableName);
            selectSQLBuilder.Append(".OrderNumber ");
            selectSQLBuilder.Append(";");

            return MainLib.MasterGridCustomDB.ExecuteCommand<MasterGridCustom>(selectSQLBuilder.ToString());
        }

        /// <summary>
        /// Queues the toast onto the main thread, so it can be called from any thread; the method
        /// returns before the toast appears, and the caller never sees an error raised inside the
        /// lambda. The third argument sets a text size of 10.
        /// </summary>
        public static void ShowToast(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var toast = Toast.Make(message, ToastDuration.Short, 10);

                await toast.Show();
            });
        }

        public static void HoldUserProramData(JObject data)
        {
            obj = data;
        }
        public static JObject GetUserProgramHoldData()
        {
            return obj;
        }


        /// <summary>
        /// The only install step is refreshing the local copy of the sync status table.
        /// </summary>
        public static void ProcessInstallOperations()
        {
            CopyRadius360SyncStatusToLocal();
        }

        /// <summary>
        /// Replaces the local sync status table with a copy of the server table. It reads every
        /// server row, normalises their dates with ConvertManyDates and turns each into a local row
        /// through CopyFromServer, then deletes all local rows and saves the new list.
        /// </summary>
        public static void CopyRadius360SyncStatusToLocal()
        {
            try
            {
                List<Radius360SyncStatus> lstServer;

                // The cast needs GetItems to return a List; any other collection type throws
                // InvalidCastException, which the catch logs before the local table has been
                // touched.
                lstServer = (List<Radius360SyncStatus>)MainLib.Radius360SyncStatusDB.GetItems();

                List<Radius360SyncStatusLocal> lst = new List<Radius360SyncStatusLocal>();

                MainLib.Radius360SyncStatusDB.ConvertManyDates(lstServer);
                foreach (Radius360SyncStatus s in lstServer)
                {
                    Radius360SyncStatusLocal d = new Radius360SyncStatusLocal();
                    d.CopyFromServer(s);
                    lst.Add(d);
                }

                // Deleting before saving makes the local table mirror the server, so rows removed
                // on the server disappear locally instead of lingering.
                MainLib.Radius360SyncStatusLocalDB.DeleteAllThisTablesItems();
                MainLib.Radius360SyncStatusLocalDB.SaveManyItems(lst, false);
            }
            catch(Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// True when the text contains any of + - * / at any position, not only at the end.
        /// Example: "12-" and "1-2" both give true and "12.5" gives false; a null argument throws.
        /// </summary>
        public static bool IsSign(string sign)
        {
            bool isExist = false;
            if (sign.Contains("+"))
            {
                isExist = true;
            }
            else if (sign.Contains("-"))
            {
                isExist = true;
            }
            else if (sign.Contains("*"))
            {
                isExist = true;
            }
            else if (sign.Contains("/"))
            {
                isExist = true;
            }
            return isExist;
        }

        /// <summary>
        /// Same as IsSign but also counts a decimal point, so integer fields reject it; "3." gives
        /// true.
        /// </summary>
        public static bool IsSignForInt(string sign)
        {
            bool isExist = false;
            if (sign.Contains("+"))
            {
                isExist = true;
            }
            else if (sign.Contains("-"))
            {
                isExist = true;
            }
            else if (sign.Contains("*"))
            {
                isExist = true;
            }
            else if (sign.Contains("/"))
            {
                isExist = true;
            }
            else if (sign.Contains("."))
            {
                isExist = true;
            }
            return isExist;
        }

        /// <summary>
        /// Cleans the new text of a numeric entry and returns what the entry should show. Text with
        /// an operator loses its last character, text that parses as a decimal comes back in
        /// decimal.ToString form, and any other text loses its last character. Empty input returns
        /// an empty string. Examples: "12+" gives "12", "12.50" gives "12.50" and "12a" gives "12".
        /// </summary>
        public static string ValidateNumber(TextChangedEventArgs e)
        {
            string oldTextValue = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    if (Radius360XGlobal.IsSign(e.NewTextValue))
                    {
                        // Only the last character is removed, wherever the operator sits, so "1-2"
                        // becomes "1-".
                        oldTextValue = e.NewTextValue.Remove(e.NewTextValue.Length - 1);
                    }
                    else
                    {
                        decimal dummyResult;
                        // Parsing follows the current culture and allows group separators, so the
                        // reformatted text can differ from what was typed: in an English culture
                        // "1,000" comes back as "1000".
                        if (decimal.TryParse(e.NewTextValue, out dummyResult))
                        {
                            oldTextValue = dummyResult.ToString();
                        }
                        else
                        {
                            oldTextValue = e.NewTextValue.Remove(e.NewTextValue.Length - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return oldTextValue;
        }
        /// <summary>
        /// Same rules as ValidateNumber applied to a plain string, except that a parsable value is
        /// returned exactly as typed, so "1,000" stays "1,000".
        /// </summary>
        public static string ValidateNumberFromText(string text)
        {
            string oldTextValue = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    if (Radius360XGlobal.IsSign(text))
                    {
                        oldTextValue = text.Remove(text.Length - 1);
                    }
                    else
                    {
                        decimal dummyResult;
                        if (decimal.TryParse(text, out dummyResult))
                        {
                            oldTextValue = text;
                        }
                        else
                        {
                            oldTextValue = text.Remove(text.Length - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return oldTextValue;
        }

        /// <summary>
        /// Integer version of ValidateNumber. Operators and a decimal point drop the last
        /// character, and parsable integers of up to four characters come back reformatted. Longer
        /// ones give the marker text INVALID. Any other text drops its last character, and becomes
        /// "1" when what remains still does not parse.
        /// </summary>
        public static string ValidateIntNumber(TextChangedEventArgs e)
        {
            string oldTextValue = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    if (Radius360XGlobal.IsSignForInt(e.NewTextValue))
                    {
                        oldTextValue = e.NewTextValue.Remove(e.NewTextValue.Length - 1);
                    }
                    else
                    {
                        int dummyResult;
                        if (int.TryParse(e.NewTextValue, out dummyResult))
                        {
                            // The limit counts characters of the typed text, not digits of the
                            // value: "0012" passes and returns "12", while "12345" returns
                            // INVALID.
                            if (e.NewTextValue.Length <= 4)
                            {
                                oldTextValue = dummyResult.ToString();
                            }
                            else
                            {
                                oldTextValue = "INVALID";
                            }
                        }
                        else
                        {
                            // Examples: "12a" loses the a and "12" is kept; "1a2" leaves "1a",
                            // which does not parse, so "1" is returned; "a" leaves an empty
                            // string, which is returned as is.
                            oldTextValue = e.NewTextValue.Remove(e.NewTextValue.Length - 1);
                            int valueToInt;
                            if (!string.IsNullOrWhiteSpace(oldTextValue) && !int.TryParse(oldTextValue, out valueToInt))
                            {
                                oldTextValue = "1";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return oldTextValue;
        }

        /// <summary>
        /// Reads every client option row and filters them in memory for the first non-deleted row
        /// whose OptionEnum equals the enum's name. The option is allowed when that row's
        /// AdditionalStatus converts to true, that is when it is nonzero; a missing row means not
        /// allowed.
        /// </summary>
        public static bool IsAllow(ClientOptionEnum clientOptionEnum)
        {
            bool isAllow = false;
            var newClientOption = MainLib.ClientOptionDB.GetItems().Where(x => x.OptionEnum == clientOptionEnum.ToString() && x.IsDeleted == 0)?.FirstOrDefault();
            if (newClientOption != null)
            {
                isAllow = Convert.ToBoolean(newClientOption.AdditionalStatus);
            }
            else
            {
                isAllow = false;
            }
            return isAllow;
        }

        /// <summary>
        /// Returns the Message text of the first non-deleted row for the option. The result is an
        /// empty string when the table does not exist or holds no such row, so callers can test it
        /// with IsNullOrEmpty.
        /// </summary>
        public static string GetClientOptionData(ClientOptionEnum clientOptionEnum)
        {
            string optionData = "";
            if (MainLib.ClientOptionDB.CheckThisTableExists())
            {
                var newClientOption = MainLib.ClientOptionDB.GetItems().Where(x => x.OptionEnum == clientOptionEnum.ToString() && x.IsDeleted == 0)?.FirstOrDefault();
                if (newClientOption != null)
                {
                    optionData = newClientOption.Message;
                }
            }
            return optionData;
        }

        /// <summary>
        /// Digit counts used by the format helpers below; all start at 2, and SetRoundUpDigits
        /// changes only roundUpDigit, itemTotalRoundUpDigit and itemTotalroundUpDigitWithPackage.
        /// </summary>
        public static int roundUpDigit = 2;
        /// <summary>
        /// Built once during type initialization from the starting value of roundUpDigit, giving
        /// "{0:N2}"; later changes to roundUpDigit do not rebuild it.
        /// </summary>
        public static string xRoundUpDigit = "{0:N" + roundUpDigit + "}";
        public static int itemTotalRoundUpDigit = 2;
        public static int itemRateRoundUpDigit = 2;
        public static int itemTotalroundUpDigitWithPackage = 2;
        public static int totalRoundUpDigit = 2;
        public static int sTRoundUpDigit = 2;
        /// <summary>
        /// All-product price mode returned by GetAllProductPriceFromOption; it is 3 unless
        /// SetAllProductPriceOption reads option text "1" or "2".
        /// </summary>
        private static int isAllProductSelectedPrice = 3;

        /// <summary>
        /// Loads digit counts from client options. Each option is used only when its message is
        /// non-empty; the text is then parsed and stored even when parsing fails, in which case
        /// TryParse yields 0. Example: text "3" sets roundUpDigit to 3, text "x" sets it to 0, and
        /// empty text leaves it at its current value.
        /// </summary>
        public static void SetRoundUpDigits()
        {
            int value;
            int roundupItemTotal = 2;
            if (!string.IsNullOrEmpty(GetClientOptionData(ClientOptionEnum.ROUDUP_DIGITS)))
            {
                // GetClientOptionData runs twice per option, once for the emptiness check and once
                // for the parse, so each option reads the table twice.
                int.TryParse(GetClientOptionData(ClientOptionEnum.ROUDUP_DIGITS), out value);
                roundUpDigit = value;
            }

            if (!string.IsNullOrEmpty(GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT)))
            {
                int.TryParse(GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT), out int itemTotal);
                itemTotalRoundUpDigit = itemTotal;
            }
            if (!string.IsNullOrEmpty(GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT_PACKAGE)))
            {
                int.TryParse(GetClientOptionData(ClientOptionEnum.ITEM_TOTAL_ROUND_DIGIT_PACKAGE), out roundupItemTotal);
                itemTotalroundUpDigitWithPackage = roundupItemTotal;
            }
        }

        /// <summary>
        /// Returns the StartSyncDate text of the current user's program row. Without a row it
        /// returns the current UTC time through DateTime.ToString(), whose layout follows the
        /// current culture rather than the "u" pattern used elsewhere in this class.
        /// </summary>
        public static string GetStartSyncDate()
        {
            var UserProgram = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();

            if (UserProgram == null)
            {
                return DateTime.UtcNow.ToString();
            }
            else
            {
                return UserProgram.StartSyncDate;
            }
        }

        public static int GetTotalRoundUpDigit()
        {
            return totalRoundUpDigit;
        }

        /// <summary>
        /// Builds a composite format string for a field. Fields named Total, or whose name contains
        /// Amount, AveragePrice or $, get currency format, AvailableQty gets number format, and
        /// every other field gets a fixed pattern of zeros. Examples with the default digits:
        /// "Total" gives "{0:C2}", "AvailableQty" gives "{0:N2}" and "Price" gives "{0:0.00}".
        /// </summary>
        public static string GetRoudUpValue(string textType)
        {
            string roundUp = "";
            try
            {
                // A null textType fails the equality test and then throws on Contains; the catch
                // logs it and the method returns an empty string.
                if (textType == "Total" || textType.Contains("Amount") || textType.Contains("AveragePrice") || textType.Contains("$"))
                {
                    int roundUpDigitTotal = GetTextTypeCurrencyRoundup(textType);
                    return roundUp = "{0:C" + roundUpDigitTotal + "}";
                }
                else if (textType == "AvailableQty")
                {
                    // AvailableQty has no case in the lookup and falls to its default, so it
                    // always gets 2 digits.
                    int roundUpDigitTotal = GetTextTypeCurrencyRoundup(textType);
                    return roundUp = "{0:N" + roundUpDigitTotal + "}";
                }
                else
                {
                    // One zero is appended per digit after the point, so 3 digits give "{0:0.000}"
                    // and 0 digits give "{0:0.}".
                    roundUp = "{0:0.";
                    int digitRount = GetTextTypeNumberRoundup(textType);
                    for (int i = 1; i <= digitRount; i++)
                    {
                        roundUp += "0";
                    }
                    roundUp += "}";
                    return roundUp;
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return roundUp;
        }
        /// <summary>
        /// Maps an exact field name to its digit count; names not listed, including names with
        /// extra words, fall to the default of 2.
        /// </summary>
        public static int GetTextTypeNumberRoundup(string textType)
        {
            int defaultRoundUpDigit = 2;
            switch (textType)
            {
                case "Price":
                case "Price List":
                    return itemRateRoundUpDigit;
                case "Total":
                case "Amount":
                    return totalRoundUpDigit;
                case "ItemTotal":
                    return itemTotalRoundUpDigit;
                case "% Discount Per Item":
                    return roundUpDigit;
                case "$ Discount Per Item":
                    return roundUpDigit;
                default:
                    return defaultRoundUpDigit;
            }
        }
        /// <summary>
        /// Same mapping as GetTextTypeNumberRoundup, used by the currency and number branches of
        /// GetRoudUpValue. Example: "Line Amount" is routed to the currency branch by its Amount
        /// substring, but it is not an exact case, so it gets 2 digits rather than
        /// totalRoundUpDigit.
        /// </summary>
        private static int GetTextTypeCurrencyRoundup(string textType)
        {
            int defaultRoundUpDigit = 2;
            switch (textType)
            {
                case "Price":
                case "Price List":
                    return itemRateRoundUpDigit;
                case "Total":
                case "Amount":
                    return totalRoundUpDigit;
                case "ItemTotal":
                    return itemTotalRoundUpDigit;
                case "% Discount Per Item":
                    return roundUpDigit;
                case "$ Discount Per Item":
                    return roundUpDigit;
                default:
                    return defaultRoundUpDigit;
            }
        }
        /// <summary>
        /// Fixed currency format with two decimals, independent of the rounding fields above.
        /// </summary>
        public static string NUMBER_FORMAT = "{0:C2}";

        public static int displayRoundudDigit = 2;
        /// <summary>
        /// Built once from displayRoundudDigit at type initialization; changing displayRoundudDigit
        /// later leaves this as "{0:N2}".
        /// </summary>
        public static string displayRoundudDigit_NUMBER_FORMAT = "{0:N" + displayRoundudDigit + "}";

        /// <summary>
        /// Sets isAllProductSelectedPrice from the ALL_PRODUCT_PRICE option. Only the exact texts
        /// "1", "2" and "3" change it; any other text, including " 1" or an empty message, keeps
        /// the current value.
        /// </summary>
        public static void SetAllProductPriceOption()
        {
            string allProductPriceOption = GetClientOptionData(ClientOptionEnum.ALL_PRODUCT_PRICE);
            if (!string.IsNullOrEmpty(allProductPriceOption))
            {
                if (allProductPriceOption == "1")
                {
                    isAllProductSelectedPrice = 1;
                }
                if (allProductPriceOption == "2")
                {
                    isAllProductSelectedPrice = 2;
                }
                if (allProductPriceOption == "3")
                {
                    isAllProductSelectedPrice = 3;
                }
            }
        }

        public static int StepQty = 1;

        // public methods
        public static void SendEmail(EmailDetail emailDetail, AlternateView view = null)
        {
            // Sending happens on a plain background thread, so the caller returns at once; the
            // thread is handed this call's details, so a second call does not replace them.
            // Failures are only logged inside EmailSend and never reported back.
            System.Threading.Thread thread = new System.Threading.Thread(() => EmailSend(emailDetail, view));
            thread.Start();
        }

        // private methods
        private static void EmailSend(EmailDetail objEmailDetail, AlternateView alterView)
        {
            // Everything, including address parsing and the send itself, runs inside this try, so
            // a malformed address or an SMTP error is logged and that mail is dropped.
            try
            {

                // The display-name parts start as the login name and the fixed support address;
                // both may be overridden below.
                string sTo = GetLoginUserName(), sFrom = SendFrom;
                // Email of the Users row for the login name; when present, it becomes both the
                // From address and part of the display name.
                string appUserEmail = MainLib.UsersDB.GetItemsFromIdOfField("UserName", Radius360XGlobal.GetLoginUserName()).FirstOrDefault().Email;
                if (!string.IsNullOrEmpty(appUserEmail))
                {
                    sFrom = appUserEmail;
                }
                // A From Email Setting row with non-empty EmailIds overrides the display-name
                // parts: EmailIds replaces sFrom and the row's UserName replaces sTo. The From
                // address itself is still chosen from appUserEmail.
                var emailSetup = MainLib.EmailSetupDB.GetItemsFromIdOfField("ViewName", "From Email Setting");
                if (emailSetup.Any() && !string.IsNullOrWhiteSpace(emailSetup.FirstOrDefault().EmailIds))
                {
                    sFrom = emailSetup.FirstOrDefault().EmailIds;
                    sTo = emailSetup.FirstOrDefault().UserName;
                }
                var objMail = new MailMessage();
                {
                    // The list is used only when it has two or more entries; a null or one-entry
                    // list falls back to SendTo, so a caller sending to a single address must set
                    // SendTo.
                    if (objEmailDetail.SendToList != null && objEmailDetail.SendToList.Count > 1)
                    {
                        foreach (var sendTo in objEmailDetail.SendToList)
                        {
                            objMail.To.Add(new MailAddress(sendTo));
                        }
                    }
                    else
                    {
                        objMail.To.Add(new MailAddress(objEmailDetail.SendTo));
                    }
                    // The address is the user's email, or the no-reply address when the user has
                    // none, and the display name joins sTo and sFrom with a space. Example: login
                    // name L, user email E and no setup row give address E with display name "L
                    // E".
                    objMail.From = new MailAddress(string.IsNullOrEmpty(appUserEmail) ? NoReply : appUserEmail, sTo + " " + sFrom);
                    objMail.Subject = objEmailDetail.Subject;
                    objMail.Body = objEmailDetail.Body;
                    if (alterView != null)
                    {
                        objMail.AlternateViews.Add(alterView);
                    }
                    if (!string.IsNullOrEmpty(objEmailDetail.CCEmail))
                    {
                        // MailAddressCollection.Add accepts a comma-separated list, so CCEmail may
                        // name several addresses.
                        objMail.CC.Add(objEmailDetail.CCEmail);
                    }
                    if (objEmailDetail.LstAttachment != null)
                    {
                        foreach (var attachment in objEmailDetail.LstAttachment)
                        {
                            // Each attachment's bytes are wrapped in a MemoryStream and given
                            // AttachmentName as the file name shown to the recipient.
                            objMail.Attachments.Add(new System.Net.Mail.Attachment(new System.IO.MemoryStream(attachment.Attachment), attachment.AttachmentName));
                        }
                    }
                    // The body is sent as HTML, so plain line breaks in it collapse unless the
                    // caller adds markup.
                    objMail.IsBodyHtml = true;

                    using (var smtp = new SmtpClient())
                    {
                        // Host and port come from the static fields read at type initialization;
                        // SSL is enabled, and the fixed account name is paired with the password
                        // read from the environment.
                        smtp.Host = _MailServer;
                        smtp.EnableSsl = true;
                        NetworkCredential NetworkCred = new NetworkCredential(username, password);
                        smtp.Credentials = NetworkCred;
                        smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                        smtp.Port = _MailPort;
                        smtp.Send(objMail);
                        smtp.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public static int GetAllProductPriceFromOption()
        {
            return isAllProductSelectedPrice;
        }

        /// <summary>
        /// Zeroes the quantities of the order lines behind grid rows that currently hold a
        /// quantity; with family automation, rows with only single units count too and their
        /// SingleQty is cleared. Each matching line item is loaded by id and cleared of quantity,
        /// back-order quantity and back-order note, then saved on its own. Missing line items are
        /// skipped, and the grid rows themselves are left unchanged.
        /// </summary>
        internal static void ClearGridCol(List<NewOrderGridProperty> lst)
        {
            try
            {
                List<NewOrderGridProperty> listSelectedEntries;

                if (IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    listSelectedEntries = lst.Where(x => x.Quantity > 0 || x.SQty > 0).ToList();
                }
                else
                {
                    listSelectedEntries = lst.Where(x => x.Quantity > 0).ToList();
                }
                foreach (var selectedEntry in listSelectedEntries)
                {
                    var SalesOrderList = MainLib.SalesOrderLineItemDB.GetItem(selectedEntry.SalesOrderLineItemId);
                    if (SalesOrderList != null)
                    {
                        if (IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                        {
                            SalesOrderList.SingleQty = 0;
                        }
                        SalesOrderList.Quantity = 0;
                        SalesOrderList.BackOrderQty = 0;
                        SalesOrderList.BackQtyResposeNote = "";
                        MainLib.SalesOrderLineItemDB.SaveItem(SalesOrderList);
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "Radius360XGlobal", nameof(ClearGridCol));
            }
        }

        //Alert message for inventory quantity validation
        public static string CheckQtyItemSites(string dText, string customerId, NewOrderGridProperty model, Radius360Query objRadius360Query)
        {
            // The stock check runs only when an INVENTORYQTYATERT option row with Status 1 exists;
            // without one, or with a null model, dText comes back unchanged.
            try
            {
                var clientOption = MainLib.ClientOptionDB.GetItems()
                    .Where(x => x.OptionEnum == ClientOptionEnum.INVENTORYQTYATERT.ToString() && x.Status == 1)?.FirstOrDefault();
                if (clientOption != null && model != null)
                {
                    // With family automation on, the request is counted in single units. Example:
                    // Quantity 2, ItemCount 12 and SQty 3 give 27 units to compare with
                    // AvailableQty.
                    double totalAddedQuantity;
                    if (IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                    {
                        totalAddedQuantity = (model.Quantity * model.ItemCount) + model.SQty;
                    }
                    else
                    {
                        totalAddedQuantity = model.Quantity;
                    }
                    // IsValidQuantity starts true on every check and is set false only when the
                    // quantity is clamped below.
                    model.IsValidQuantity = true;
                    if (totalAddedQuantity > model.AvailableQty)
                    {
                        // The alert is queued on the UI dispatcher and not awaited, so the
                        // clamping below runs first and the method returns before the user sees
                        // the alert.
                        Application.Current.Dispatcher.Dispatch(async () =>
                        {
                            String leadingMessage = "";
                            String subMessage = "";
                            // With multiple warehouses the alert lists other sites that could fill
                            // the order; otherwise it shows the option's message with the item
                            // name.
                            if (IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE))
                            {
                                if (IsAllow(ClientOptionEnum.IS_ALLOW_ANY_SITE))
                                {
                                    if (objRadius360Query.GetAnyWareHouse() != null)
                                    {
                                        // The any-site line is added only when the row's site
                                        // differs from the default any-site name; its figure is
                                        // the item's total inventory divided by the
                                        // unit-of-measure ratio, so 48 units at ratio 12 show as
                                        // 4.
                                        if (model.InventorySite != GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE))
                                        {
                                            double anyQty = objRadius360Query.GetTotalInventoryByItemId(model.ItemId) / model.UnitOfMeasureRatio;
                                            subMessage += $"{GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE)}-{anyQty}. \n";
                                        }
                                    }
                                }

                                List<InventorySiteMod> lstWarehouse = objRadius360Query.GetInventoryWarehouses(model.ItemId, "");

                                // The row's own site is excluded so that it is never offered as an
                                // alternative.
                                var remainingWarehouses = lstWarehouse?.Where(x => x.InventorySiteId != model.InventorySiteId)?.ToList();

                                // The && binds tighter than ||, so the loop below also runs when
                                // the list is null but subMessage is set; it then has no sites.
                                if (remainingWarehouses != null && remainingWarehouses.Count > 0 || !string.IsNullOrEmpty(subMessage))
                                {
                                    foreach (var larger in remainingWarehouses ?? new List<InventorySiteMod>())
                                    {
                                        // Allocated quantity is computed for each site from its
                                        // on-hand, on-sales-order and reserved figures for this
                                        // customer, then converted with the unit-of-measure ratio.
                                        double itemQty = objRadius360Query.GetAllocatedQty(
                                            model.ItemId, customerId, larger.QuantityOnHand, larger.QuantityOnSalesOrders,
                                            larger.ReserveQty) / model.UnitOfMeasureRatio;

                                        // A site is listed only when it holds strictly more than
                                        // the requested total, so a site with exactly the
                                        // requested amount is left out.
                                        if (itemQty > totalAddedQuantity)
                                        {
                                            leadingMessage += $"{larger.InventorySiteName}-{itemQty}. \n";
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(subMessage))
                                    {
                                        leadingMessage += subMessage;
                                    }
                                    // When no site qualified and there is no any-site line, the
                                    // generic option message is shown instead of an empty list.
                                    if (!string.IsNullOrEmpty(leadingMessage))
                                    {
                                        await DisplayAlert.ShowAlertAsync("Alert", $"Insufficient Quantity {model.InventorySite}! " +
                                            $"Please switch the warehouse and select one of following-\n{leadingMessage}",
                                            "Ok", "");
                                    }
                                    else
                                    {
                                        await DisplayAlert.ShowAlertAsync("Alert",
                                            clientOption.Message + " - " + model.Name + ".", "Ok", "");
                                    }
                                }
                                else
                                {
                                    await DisplayAlert.ShowAlertAsync("Alert",
                                        clientOption.Message + " - " + model.Name + ".", "Ok", "");
                                }
                            }
                            else
                            {
                                await DisplayAlert.ShowAlertAsync("Alert",
                                    clientOption.Message + " - " + model.Name + ".", "Ok", "");
                            }
                        });
                        // AdditionalStatus 1 makes the limit binding: the quantity is cut to what
                        // is in stock and the returned text is updated. Any other value leaves the
                        // typed quantity in place and only raises the alert.
                        if (clientOption.AdditionalStatus == 1)
                        {
                            if (model.AvailableQty <= 0)
                            {
                                // With no stock at all, both whole and single quantities are reset
                                // to zero and the text becomes 0.00.
                                dText = string.Format("{0:0.00}", 0);
                                model.Quantity = 0;
                                if (IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                                {
                                    model.SQty = 0;
                                }
                            }
                            else
                            {
                                if (IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                                {
                                    // With family automation the available stock is split into
                                    // whole units and singles. Example: AvailableQty 23 and
                                    // ItemCount 12 give Quantity 1 (whole units of 23/12) and SQty
                                    // 11 (23 % 12).
                                    model.Quantity = Math.Floor((model.AvailableQty / model.ItemCount));
                                    model.SQty = Math.Round(model.AvailableQty % model.ItemCount);
                                }
                                else
                                {
                                    // Without family automation, the quantity becomes the full
                                    // available amount, so 7.5 available gives Quantity 7.5 and
                                    // text "7.50".
                                    model.Quantity = model.AvailableQty;
                                }
                                // The text is formatted with two decimals from Quantity alone, so
                                // in the family branch the singles held in SQty do not appear in
                                // dText.
                                dText = string.Format("{0:0.00}", model.Quantity);
                            }
                            model.IsValidQuantity = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "Radius360XGlobal", nameof(CheckQtyItemSites));
            }
            return dText;
        }

        /// <summary>
        /// Returns the large popup size, the same value SetPopupSize applies for Large.
        /// </summary>
        internal static Size GetPopupSize()
        {
            return PopupSize;
        }

        /// <summary>
        /// Returns a select-list fragment that makes SQLite generate a random lower-case GUID
        /// string with hex groups of 8, 4, 4, 4 and 12, aliased as ID. The third group always
        /// starts with 4 and the fourth with one of 8, 9, a or b, matching the version 4 layout.
        /// The leading space lets the fragment follow SELECT directly.
        /// </summary>
        internal static string GetSqliteGuid()
        {
            return $" LOWER(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || '4' || substr(hex(randomblob(2)), 2) || '-' || substr('AB89', 1 + (abs(random()) % 4), 1) || substr(hex(randomblob(2)), 2) || '-' || hex(randomblob(6))) As ID".ToString();
        }

        /// <summary>
        /// Only the Email kind is checked, by letting MailAddress parse the text; every other kind
        /// returns true without looking at validateTo. Only FormatException counts as invalid, so
        /// any other exception from the constructor reaches the caller.
        /// </summary>
        public static bool IsValid(string validationFor, string validateTo)
        {
            bool isValid;
            if (validationFor == "Email")
            {
                try
                {
                    MailAddress m = new MailAddress(validateTo);
                    isValid = true;
                }
                catch (FormatException)
                {
                    isValid = false;
                }
            }
            else
            {
                return true;
            }
            return isValid;
        }

        /// <summary>
        /// Keeps ASCII letters, digits, dots and underscores and drops everything else, including
        /// spaces and accented letters. Example: "my file-1.pdf" gives "myfile1.pdf".
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gathers recipients for one screen's email setup: the customer's email when the setup
        /// includes customers, the signed-in user's email when it includes users, then each
        /// comma-separated entry of EmailIds. With no setup row for the screen, the list is empty.
        /// </summary>
        public static List<string> CheckSetupEmail(string emailScreens, string customerId)
        {
            List<string> emails = new List<string>();
            var emailSetup = MainLib.EmailSetupDB.GetItems()
                .Where(x => x.ViewName == emailScreens).FirstOrDefault();
            if (emailSetup != null)
            {
                var customer = MainDefinitions.CustomerDB.GetItem(customerId);
                if (emailSetup.IsCustomer && customer != null && !string.IsNullOrEmpty(customer.Email))
                {
                    emails.Add((customer.Email));
                }
                var user = MainLib.UsersDB.GetItemsFromIdOfField("UserName", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                if (emailSetup.IsUser && user != null && !string.IsNullOrEmpty(user.Email))
                {
                    // The user's email is also stored as the shared default email, so it keeps the
                    // last value found by any call.
                    Radius360XGlobal.UserDefaultEmailID = user.Email;
                    emails.Add((user.Email));
                }
                List<string> emailIds = emailSetup.EmailIds.Split(',').ToList();
                foreach (string mail in emailIds)
                {
                    if (mail.Length > 2 && !string.IsNullOrEmpty(mail))
                    {
                        emails.Add((mail));
                    }
                }
            }
            return emails;
        }
        /// <summary>
        /// Fixed sample company details, built anew on each call.
        /// </summary>
        public static r360stats GetDemoCompnayDetail()
        {
            return new r360stats()
            {
                name = "Demo Client Wine LLC",
                street_address = "100 Sample Street",
                city = "Springfield",
                country = "United States",
                remit_street_address = "100 Sample Street (R)",
                remit_zip = "00000 (R)",
                zip = "00000",
                RotationCountWeeks = 4,
                phone = "555 010 0000",
                fax = "555 010 0000"
            };
        }

        public static int SyncCount = 0;
        public static string MapedDriverId = "";
        /// <summary>
        /// Default dialog sizes; all except MediumSmallPopup start at 1000 by 700, so Small, Medium
        /// and Large look the same until some caller changes these fields.
        /// </summary>
        public static Size CardViewSize = new Size(1000, 700);
        public static Size PopupSize = new Size(1000, 700);
        public static Size MediumPopupSize = new Size(1000, 700);
        public static Size SmallPopupSize = new Size(1000, 700);
        public static Size MediumSmallPopup = new Size(500, 630);

        /// <summary>
        /// Applies one of the stored sizes to a view's size requests, and enum values without a
        /// case keep the large PopupSize. Both branches set the same values and differ only in
        /// order: height first on iOS, width first elsewhere.
        /// </summary>
        public static void SetPopupSize(View view, EnumPopupSize popupSize)
        {
            try
            {
                Size size = PopupSize;
                switch (popupSize)
                {
                    case EnumPopupSize.Small:
                        size = SmallPopupSize;
                        break;
                    case EnumPopupSize.Medium:
                        size = MediumPopupSize;
                        break;
                    case EnumPopupSize.Large:
                        size = PopupSize;
                        break;
                    case EnumPopupSize.MediumSmall:
                        size = MediumSmallPopup;
                        break;
                }
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    view.HeightRequest = size.Height;
                    view.WidthRequest = size.Width;
                }
                else
                {
                    view.WidthRequest = size.Width;
                    view.HeightRequest = size.Height;
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public static bool IsMenuItemChanged = true;
        public static bool IsLoading = true;
        public static bool IsDataSaveAlert = false;

        /// <summary>
        /// Written by CheckSetupEmail whenever a setup includes the user and that user has an
        /// email.
        /// </summary>
        public static string UserDefaultEmailID = "";
    }
}
