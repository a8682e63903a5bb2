/*
 * Holds a record of named string and integer settings as a GenericItem, with each setting
 * reachable both as a typed property and by name. The constructor names the record's tables, gives
 * every property a non-null default and registers setting names with a type string through
 * AddField. The by-name setters and getters map a name to its property through a chain of string
 * comparisons. Setters store the value locally and then always forward to the base class, while
 * getters return on the first match and defer to the base otherwise. Double and long access has no
 * local settings and goes straight to the base class.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using BelraTro.Models;


namespace BelraTro
{
    /// <summary>
    /// Each by-name accessor is paired with the type string given to AddField: names registered as
    /// "int" are handled in SetInt32Value and GetInt32Value, and names registered as "string" in
    /// SetStringValue and GetStringValue.
    /// </summary>
    public class UserProgram : GenericItem
    {
        /// <summary>
        /// A new record returns "" or 0 from every property declared below, never null, until
        /// values are loaded into it.
        /// </summary>
        public UserProgram()
        {
            // These m_ fields are not declared in this class, so they belong to GenericItem. They
            // are set here to describe this record type, and both table names use the same string.
            m_sTableName = "UserProgram";
            m_sAPITableName = "UserProgram";
            m_sHumanReadableName = "Radius360X UserProgram Program Data";
            m_sHumanReadablePluralName = "Radius360X UserProgram Program Data";
            m_isCustomfieldTable = false;

            // String settings start as empty text, so a fresh object's GetStringValue gives ""
            // rather than null.
            loginusername = "";
            // Integer settings start at 0, which a caller cannot tell apart from a 0 that was
            // actually stored.
            stopsdaycombo = 0;
            stopssortcombo = 0;
            historycombo = 0;
            productgroupcombo = 0;
            securitytoken = "";
            DateFirstUpdate = "";
            productsorttype = 0;
            UpdateFrequency = "";
            UpdateOnStartup = 0;
            printeraddress = "";
            iscurrentuser = 0;
            rcodeCameraChoice = "";
            invoiceRedrawDelay = 0;
            TimeModified = "";
            callplanradio = 0;
            callplanheadersort = 0;
            ordersfaradio = 0;
            networkRetryCount = 0;
            networkDelay = 0;
            toolbarColor = "";
            toolbarTextColor = "";
            IsDeleted = 0;
            SyncPending = 0;
            ServerName = "";
            SFATemplate = "";
            MemberId = "";
            StartSyncDate = "";
            EndSyncDate = "";
            HostName = "";
            SFTPUserName = "";
            SFTPPassword = "";
            SFTPPORT = "";


            // The account properties also get empty-string defaults, including the Is... and
            // permission values, which are held as text.
            DisplayName = "";
            Email = "";
            MobilePhone = "";
            AccType = "";
            UserName = "";
            Company_Name = "";
            Role = "";
            ClientID = "";
            TeamMemberID = "";
            AccType = "";
            RoleForApp = "";
            Subscription_Plan = "";
            IsClient = "";
            IsTeamMember = "";
            IsEmailConfirm = "";
            IsAuthenticated = "";
            AddPermission = "";
            EditPermission = "";
            ConnectionString = "";
            MobilePhone = "";
            BusinessPhone = "";
            LastLoginActivity = "";

            // Each AddField call pairs a name with "string" or "int". That name matches a property
            // of the same spelling and, by type, a branch in the Int32 or String setter and getter
            // below. A new setting therefore needs its property, default, AddField call and both
            // by-name branches added together.
            AddField("loginusername", "string");
            AddField("stopsdaycombo", "int");
            AddField("stopssortcombo", "int");
            AddField("historycombo", "int");
            AddField("productgroupcombo", "int");
            AddField("securitytoken", "string");
            AddField("DateFirstUpdate", "string");
            AddField("productsorttype", "int");
            AddField("UpdateFrequency", "string");
            AddField("UpdateOnStartup", "int");
            AddField("printeraddress", "string");
            AddField("iscurrentuser", "int");
            AddField("rcodeCameraChoice", "string");
            AddField("invoiceRedrawDelay", "int");
            AddField("TimeModified", "string");
            AddField("callplanradio", "int");
            AddField("callplanheadersort", "int");
            AddField("ordersfaradio", "int");
            AddField("networkRetryCount", "int");
            AddField("networkDelay", "int");
            AddField("toolbarColor", "string");
            AddField("toolbarTextColor", "string");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("ServerName", "string");
            AddField("SFATemplate", "string");
            AddField("MemberId", "string");
            AddField("StartSyncDate", "string");
            AddField("EndSyncDate", "string");
            AddField("HostName", "string");
            AddField("SFTPPassword", "string");
            AddField("SFTPUserName", "string");
            AddField("SFTPPORT", "string");
            // The account names are registered with "string", matching their string properties and
            // their branches in SetStringValue and GetStringValue.
            AddField("DisplayName", "string");
            AddField("Email", "string");
            AddField("MobilePhone", "string");
            AddField("AccType", "string");
            AddField("UserName", "string");
            AddField("Company_Name", "string");
            AddField("RoleForApp", "string");
            AddField("Subscription_Plan", "string");
            AddField("IsClient", "string");
            AddField("IsTeamMember", "string");
            AddField("IsEmailConfirm", "string");
            AddField("IsAuthenticated", "string");
            AddField("AddPermission", "string");
            AddField("EditPermission", "string");
            AddField("ConnectionString", "string");
            AddField("MobilePhone", "string");
            AddField("BusinessPhone", "string");
            AddField("LastLoginActivity", "string");
            // Children starts as an empty list rather than null, so callers can enumerate it or
            // add to it straight away.
            Children = new List<Type>();
        }

        /// <summary>
        /// The settings are plain auto-properties with no range checks, so any int, negative ones
        /// included, is kept as set.
        /// </summary>
        public string loginusername { get; set; }
        public int stopsdaycombo { get; set; }
        public int stopssortcombo { get; set; }
        public int historycombo { get; set; }
        public int productgroupcombo { get; set; }
        public string securitytoken { get; set; }
        public string DateFirstUpdate { get; set; }
        public int productsorttype { get; set; }
        public string UpdateFrequency { get; set; }
        public int UpdateOnStartup { get; set; }
        public string printeraddress { get; set; }
        public int iscurrentuser { get; set; }
        public string rcodeCameraChoice { get; set; }
        public int invoiceRedrawDelay { get; set; }
        public string TimeModified { get; set; }
        /// <summary>
        /// These int settings are read and written by name only through SetInt32Value and
        /// GetInt32Value, which list the same names.
        /// </summary>
        public int callplanradio { get; set; }
        public int callplanheadersort { get; set; }
        public int ordersfaradio { get; set; }
        public int networkRetryCount { get; set; }
        public int networkDelay { get; set; }
        public string toolbarColor { get; set; }
        public string toolbarTextColor { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        public string ServerName { get; set; }
        public string SFATemplate { get; set; }
        public string MemberId { get; set; }
        public string StartSyncDate { get; set; }
        public string EndSyncDate { get; set; }
        public string HostName { get; set; }
        public string SFTPPassword { get; set; }
        public string SFTPUserName { get; set; }
        public string SFTPPORT { get; set; }


        /// <summary>
        /// Every account property is a string with no conversion in this class, even where the name
        /// suggests a flag or permission.
        /// </summary>
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
        public string Company_Name { get; set; }
        public string Role { get; set; }
        public string ClientID { get; set; }
        public string TeamMemberID { get; set; }
        public string AccType { get; set; }
        public string RoleForApp { get; set; }
        public string Subscription_Plan { get; set; }
        public string IsClient { get; set; }
        public string IsTeamMember { get; set; }
        public string IsEmailConfirm { get; set; }
        public string IsAuthenticated { get; set; }
        public string AddPermission { get; set; }
        public string EditPermission { get; set; }
        public string ConnectionString { get; set; }
        public string MobilePhone { get; set; }
        public string BusinessPhone { get; set; }
        public string LastLoginActivity { get; set; }

        /// <summary>
        /// The sqlite-net Ignore attribute keeps this list out of the mapped table, so it is
        /// neither stored with the row nor read back from it.
        /// </summary>
        [Ignore()]
        public List<Type> Children { get; set; }

        /// <summary>
        /// No setting here is a double, so every call goes to the base class unchanged.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Uses separate if statements rather than else-if, so every comparison runs even after a
        /// match. The matched property is set, and then base.SetInt32Value is always called with
        /// the same arguments. Example: SetInt32Value("networkDelay", 500) fails the first eleven
        /// checks, sets networkDelay to 500, fails the last three and then forwards to the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            // CompareTo returns 0 only when the strings compare equal under the current culture,
            // which is case-sensitive, so "StopsDayCombo" matches nothing here. A null sName
            // throws NullReferenceException at this first comparison.
            if (sName.CompareTo("stopsdaycombo") == 0)
            {
                stopsdaycombo = nValue;
            }
            if (sName.CompareTo("stopssortcombo") == 0)
            {
                stopssortcombo = nValue;
            }
            if (sName.CompareTo("historycombo") == 0)
            {
                historycombo = nValue;
            }
            if (sName.CompareTo("productgroupcombo") == 0)
            {
                productgroupcombo = nValue;
            }
            if (sName.CompareTo("productsorttype") == 0)
            {
                productsorttype = nValue;
            }
            if (sName.CompareTo("iscurrentuser") == 0)
            {
                iscurrentuser = nValue;
            }
            if (sName.CompareTo("callplanradio") == 0)
            {
                callplanradio = nValue;
            }
            if (sName.CompareTo("callplanheadersort") == 0)
            {
                callplanheadersort = nValue;
            }
            if (sName.CompareTo("ordersfaradio") == 0)
            {
                ordersfaradio = nValue;
            }

            // The order of these checks does not change the result, because every branch is tested
            // on every call.
            if (sName.CompareTo("invoiceRedrawDelay") == 0)
            {
                invoiceRedrawDelay = nValue;
            }
            if (sName.CompareTo("networkRetryCount") == 0)
            {
                networkRetryCount = nValue;
            }
            if (sName.CompareTo("networkDelay") == 0)
            {
                networkDelay = nValue;
            }
            if (sName.CompareTo("UpdateOnStartup") == 0)
            {
                UpdateOnStartup = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }

            // The call is forwarded whether or not a branch matched, so an unregistered name is
            // left entirely to the base class.
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// No setting here is a long, so the call goes straight to the base class.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Follows the same pattern as SetInt32Value: a matching branch stores sValue exactly as
        /// given, and the base setter runs afterwards in every case. A null sValue therefore
        /// replaces the "" default, and GetStringValue will then return null for that name.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("loginusername") == 0)
            {
                loginusername = sValue;
            }
            if (sName.CompareTo("securitytoken") == 0)
            {
                securitytoken = sValue;
            }
            if (sName.CompareTo("DateFirstUpdate") == 0)
            {
                DateFirstUpdate = sValue;
            }
            if (sName.CompareTo("UpdateFrequency") == 0)
            {
                UpdateFrequency = sValue;
            }
            if (sName.CompareTo("printeraddress") == 0)
            {
                printeraddress = sValue;
            }
            if (sName.CompareTo("rcodeCameraChoice") == 0)
            {
                rcodeCameraChoice = sValue;
            }
            if (sName.CompareTo("toolbarColor") == 0)
            {
                toolbarColor = sValue;
            }
            if (sName.CompareTo("toolbarTextColor") == 0)
            {
                toolbarTextColor = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            // The comparison chain continues through every string setting registered in the
            // constructor, one branch per name.
            if (sName.CompareTo("ServerName") == 0)
            {
                ServerName = sValue;
            }
            if (sName.CompareTo("SFATemplate") == 0)
            {
                SFATemplate = sValue;
            }
            if (sName.CompareTo("MemberId") == 0)
            {
                MemberId = sValue;
            }
            if (sName.CompareTo("StartSyncDate") == 0)
            {
                StartSyncDate = sValue;
            }
            if (sName.CompareTo("EndSyncDate") == 0)
            {
                EndSyncDate = sValue;
            }
            if (sName.CompareTo("HostName") == 0)
            {
                HostName = sValue;
            }
            if (sName.CompareTo("SFTPPassword") == 0)
            {
                SFTPPassword = sValue;
            }
            if (sName.CompareTo("SFTPUserName") == 0)
            {
                SFTPUserName = sValue;
            }
            if (sName.CompareTo("SFTPPORT") == 0)
            {
                SFTPPORT = sValue;
            }

            // The account names are checked in the same chain, so a call with a settings name
            // still runs all of these comparisons.
            if (sName.CompareTo("DisplayName") == 0)
            {
                DisplayName = sValue;
            }
            if (sName.CompareTo("Email") == 0)
            {
                Email = sValue;
            }
            if (sName.CompareTo("MobilePhone") == 0)
            {
                MobilePhone = sValue;
            }
            if (sName.CompareTo("AccType") == 0)
            {
                AccType = sValue;
            }
            if (sName.CompareTo("UserName") == 0)
            {
                UserName = sValue;
            }
            if (sName.CompareTo("Company_Name") == 0)
            {
                Company_Name = sValue;
            }
            
            if (sName.CompareTo("RoleForApp") == 0)
            {
                RoleForApp = sValue;
            }
            if (sName.CompareTo("Subscription_Plan") == 0)
            {
                Subscription_Plan = sValue;
            }
            if (sName.CompareTo("IsClient") == 0)
            {
                IsClient = sValue;
            }
            if (sName.CompareTo("IsTeamMember") == 0)
            {
                IsTeamMember = sValue;
            }
            if (sName.CompareTo("IsEmailConfirm") == 0)
            {
                IsEmailConfirm = sValue;
            }
            if (sName.CompareTo("IsAuthenticated") == 0)
            {
                IsAuthenticated = sValue;
            }
            if (sName.CompareTo("AddPermission") == 0)
            {
                AddPermission = sValue;
            }
            if (sName.CompareTo("EditPermission") == 0)
            {
                EditPermission = sValue;
            }
            if (sName.CompareTo("ConnectionString") == 0)
            {
                ConnectionString = sValue;
            }
            if (sName.CompareTo("LastLoginActivity") == 0)
            {
                LastLoginActivity = sValue;
            }
            if (sName.CompareTo("MobilePhone") == 0)
            {
                MobilePhone = sValue;
            }
            if (sName.CompareTo("BusinessPhone") == 0)
            {
                BusinessPhone = sValue;
            }

            // The base setter is called after all local branches, whether or not one of them
            // matched.
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns at the first name that matches, so the base getter is consulted only for names
        /// without a branch here. Example: after SetStringValue("HostName", "abc"),
        /// GetStringValue("HostName") returns "abc" from the property without reaching the base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("loginusername") == 0)
            {
                return loginusername;
            }
            if (sName.CompareTo("securitytoken") == 0)
            {
                return securitytoken;
            }
            if (sName.CompareTo("DateFirstUpdate") == 0)
            {
                return DateFirstUpdate;
            }
            if (sName.CompareTo("UpdateFrequency") == 0)
            {
                return UpdateFrequency;
            }
            if (sName.CompareTo("printeraddress") == 0)
            {
                return printeraddress;
            }
            if (sName.CompareTo("rcodeCameraChoice") == 0)
            {
                return rcodeCameraChoice;
            }
            if (sName.CompareTo("toolbarColor") == 0)
            {
                return toolbarColor;
            }
            if (sName.CompareTo("toolbarTextColor") == 0)
            {
                return toolbarTextColor;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("ServerName") == 0)
            {
                return ServerName;
            }
            if (sName.CompareTo("SFATemplate") == 0)
            {
                return SFATemplate;
            }
            if (sName.CompareTo("MemberId") == 0)
            {
                return MemberId;
            }
            if (sName.CompareTo("StartSyncDate") == 0)
            {
                return StartSyncDate;
            }
            if (sName.CompareTo("EndSyncDate") == 0)
            {
                return EndSyncDate;
            }
            if (sName.CompareTo("HostName") == 0)
            {
                return HostName;
            }
            if (sName.CompareTo("SFTPPassword") == 0)
            {
                return SFTPPassword;
            }
            if (sName.CompareTo("SFTPUserName") == 0)
            {
                return SFTPUserName;
            }
            if (sName.CompareTo("SFTPPORT") == 0)
            {
                return SFTPPORT;
            }
            // The account properties are looked up after the settings, in the same order as in
            // SetStringValue.
            if (sName.CompareTo("DisplayName") == 0)
            {
                return DisplayName;
            }
            if (sName.CompareTo("Email") == 0)
            {
                return Email;
            }
            if (sName.CompareTo("MobilePhone") == 0)
            {
                return MobilePhone;
            }
            if (sName.CompareTo("AccType") == 0)
            {
                return AccType;
            }
            if (sName.CompareTo("UserName") == 0)
            {
                return UserName;
            }
            if (sName.CompareTo("Company_Name") == 0)
            {
                return Company_Name;
            }
            
            if (sName.CompareTo("RoleForApp") == 0)
            {
                return RoleForApp;
            }
            if (sName.CompareTo("Subscription_Plan") == 0)
            {
                return Subscription_Plan;
            }
            if (sName.CompareTo("IsClient") == 0)
            {
                return IsClient;
            }
            if (sName.CompareTo("IsTeamMember") == 0)
            {
                return IsTeamMember;
            }
            if (sName.CompareTo("IsEmailConfirm") == 0)
            {
                return IsEmailConfirm;
            }
            if (sName.CompareTo("IsAuthenticated") == 0)
            {
                return IsAuthenticated;
            }
            if (sName.CompareTo("AddPermission") == 0)
            {
                return AddPermission;
            }
            if (sName.CompareTo("EditPermission") == 0)
            {
                return EditPermission;
            }
            if (sName.CompareTo("ConnectionString") == 0)
            {
                return ConnectionString;
            }
            if (sName.CompareTo("LastLoginActivity") == 0)
            {
                return LastLoginActivity;
            }
            if (sName.CompareTo("MobilePhone") == 0)
            {
                return MobilePhone;
            }
            if (sName.CompareTo("BusinessPhone") == 0)
            {
                return BusinessPhone;
            }

            // Names not handled above, including any spelled with different case, fall back to the
            // base getter, and the result for them comes from GenericItem.
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// There are no double settings here, so the value always comes from the base class.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// There are no long settings here, so the value always comes from the base class.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Checks the same fifteen names as SetInt32Value and returns the property directly. A
        /// value written through the property or through SetInt32Value therefore reads back the
        /// same, and a fresh object gives 0 for each.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("stopsdaycombo") == 0)
            {
                return stopsdaycombo;
            }
            if (sName.CompareTo("stopssortcombo") == 0)
            {
                return stopssortcombo;
            }
            if (sName.CompareTo("historycombo") == 0)
            {
                return historycombo;
            }
            if (sName.CompareTo("productgroupcombo") == 0)
            {
                return productgroupcombo;
            }
            if (sName.CompareTo("productsorttype") == 0)
            {
                return productsorttype;
            }
            if (sName.CompareTo("iscurrentuser") == 0)
            {
                return iscurrentuser;
            }
            if (sName.CompareTo("callplanradio") == 0)
            {
                return callplanradio;
            }
            if (sName.CompareTo("callplanheadersort") == 0)
            {
                return callplanheadersort;
            }
            if (sName.CompareTo("ordersfaradio") == 0)
            {
                return ordersfaradio;
            }
            // After SetInt32Value("invoiceRedrawDelay", 250), this branch returns 250 without
            // consulting the base class.
            if (sName.CompareTo("invoiceRedrawDelay") == 0)
            {
                return invoiceRedrawDelay;
            }
            if (sName.CompareTo("networkRetryCount") == 0)
            {
                return networkRetryCount;
            }
            if (sName.CompareTo("networkDelay") == 0)
            {
                return networkDelay;
            }
            if (sName.CompareTo("UpdateOnStartup") == 0)
            {
                return UpdateOnStartup;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }

            // Any other name, or one with different case, is resolved by GenericItem's
            // GetInt32Value.
            return base.GetInt32Value(sName);
        }
    }
}
