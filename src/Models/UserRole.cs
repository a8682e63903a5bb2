/*
 * Holds a user-role record as a GenericItem subclass. The constructor sets the table names,
 * declares ID as the int primary key, gives each field a default and registers each column name
 * with its type through AddField. The typed Get and Set overrides map those same names onto the
 * properties by string comparison and hand any other name to the base class, so generic code can
 * read and write fields by name. Setters always forward to the base after assigning, while getters
 * return on the first match.
 */
using SQLite;
using System.Collections.Generic;

namespace BelraTro.Models
{
    public class UserRole : GenericItem
    {
        /// <summary>
        /// Every name passed to AddField must match a case of the same type in the accessors below;
        /// ID is named as primary key here but has no case in these overrides, so reads and writes
        /// of it by name go to the base class.
        /// </summary>
        public UserRole()
        {
            m_sTableName = "UserRole";
            m_sAPITableName = "UserRole";
            // The sync table name is copied from the API name, so this assignment must come after
            // m_sAPITableName is set.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_sHumanReadableName = "User Role";
            m_sHumanReadablePluralName = "User Roles";

            m_sPrimaryKeyFieldName = "ID";
            m_sPrimaryKeyFieldType = "int";

            TMID = 0;
            RoleId = 0;
            Role = "";
            AppId = 0;
            Application = "";

            QbMapId = "";
            Identifier = "";

            ClientId = 0;
            IsDeleted = 0;
            SyncPending = 0;

            AddField("TMID", "int");
            AddField("RoleId", "int");
            AddField("Role", "string");
            AddField("AppId", "int");
            AddField("Application", "string");
            AddField("ClientId", "int");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("QbMapId", "string");
            AddField("Identifier", "string");

            // Starts as an empty list, so this type lists no child types.
            Children = new List<System.Type>();
        }

        /// <summary>
        /// No double columns are handled here; the call goes straight to the base class.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            // Each name is checked in turn with no early exit; because the names differ only one
            // branch can match, and the base call below always runs too, even for a name handled
            // here.
            if (sName.CompareTo("TMID") == 0)
                TMID = nValue;
            if (sName.CompareTo("RoleId") == 0)
                RoleId = nValue;
            if (sName.CompareTo("AppId") == 0)
                AppId = nValue;
            if (sName.CompareTo("ClientId") == 0)
                ClientId = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Role") == 0)
                Role = sValue;
            if (sName.CompareTo("Application") == 0)
                Application = sValue;
            if (sName.CompareTo("QbMapId") == 0)
                QbMapId = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns on the first matching name; any name not listed falls through to
        /// base.GetStringValue.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Role") == 0)
                return Role;
            if (sName.CompareTo("Application") == 0)
                return Application;
            if (sName.CompareTo("QbMapId") == 0)
                return QbMapId;
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("TMID") == 0)
                return TMID;
            if (sName.CompareTo("RoleId") == 0)
                return RoleId;
            if (sName.CompareTo("AppId") == 0)
                return AppId;
            if (sName.CompareTo("ClientId") == 0)
                return ClientId;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            return base.GetInt64Value(sName);
        }
        public int TMID { get; set; }
        public int RoleId { get; set; }
        public string Role { get; set; }
        public int AppId { get; set; }
        public string Application { get; set; }
        public int ClientId { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        public string QbMapId { get; set; }
        public string Identifier { get; set; }

        /// <summary>
        /// The SQLite Ignore attribute keeps this list out of the table mapping, so it is never
        /// written as a column.
        /// </summary>
        [Ignore]
        public List<System.Type> Children { get; set; }
    }
}
