/*
 * Defines two row models for a per-table sync record: Radius360SyncStatus, and
 * Radius360SyncStatusLocal, which CopyFromServer fills from it. Both register the same nine
 * columns with the GenericItem base in their constructors. Typed reads and writes arrive by field
 * name through the Set/Get overrides, which handle their own properties and hand any other name to
 * the base. Each date is held twice, as a string and as long ticks. ConvertDates derives the ticks
 * from the strings and the Calc methods turn ticks back into text, so ConvertDates must run after
 * the strings change for the two forms to agree.
 */
using System;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    /// <summary>
    /// Row model for one sync status entry, with one field per registered column plus Children and
    /// IsPut, which the SQLite mapping skips.
    /// </summary>
    public class Radius360SyncStatus : GenericItem
    {       
        /// <summary>
        /// Sets the table metadata, gives every property a non-null default, then registers the
        /// columns. The AddField names must match the string literals the overrides below compare
        /// against, or a field's values will reach only the base.
        /// </summary>
        public Radius360SyncStatus ()
		{
            // The table name differs from the Local class's value, which is how the server-shaped
            // and local rows are told apart.
            m_sTableName = "Radius360SyncStatus";
            m_sAPITableName = "Radius360SyncStatus";
            m_sHumanReadableName = "Radius360 Sync Status";
            m_sHumanReadablePluralName = "Radius360 Sync Status";
            m_isCustomfieldTable = false;

            // Empty strings and zeros mean a new object returns no null from the string getters
            // until something assigns null.
            TableName = string.Empty;
            LastModified = string.Empty;
            lLastModified = 0;
            LastRun = string.Empty;
            lLastRun = 0;
            Status = 0;
            Info = string.Empty;
            IsDeleted = 0;
            SyncPending = 0;

            // Each column is registered by name with a type keyword ("string", "long" or "int");
            // the keyword matches the Set/Get override that handles that name.
            AddField("TableName", "string");
            AddField("LastModified", "string");
            AddField("lLastModified", "long");
            AddField("LastRun", "string");
            AddField("lLastRun", "long");
            AddField("Status", "int");
            AddField("Info", "string");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");

            // An empty list declares that this row has no child types.
            Children = new System.Collections.Generic.List<Type>();
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            // No double columns exist here, so every double write goes straight to the base.
            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            // Independent ifs rather than else-if: the names are distinct, so at most one matches.
            // sName must not be null, since CompareTo is called on it.
            if (sName.CompareTo("Status") == 0)
                Status = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;

            // The base call runs whether or not a branch matched, so the base sees every int write
            // as well.
            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            // Only the tick fields are handled here; the string forms of these dates go through
            // SetStringValue.
            if (sName.CompareTo("lLastModified") == 0)
                lLastModified = lValue;
            if (sName.CompareTo("lLastRun") == 0)
                lLastRun = lValue;

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            // The string setter updates only the string form of a date; lLastRun and lLastModified
            // keep their old values until ConvertDates runs.
            if (sName.CompareTo("TableName") == 0)
                TableName = sValue;
            if (sName.CompareTo("LastModified") == 0)
                LastModified = sValue;
            if (sName.CompareTo("LastRun") == 0)
                LastRun = sValue;
            if (sName.CompareTo("Info") == 0)
                Info = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            // Each match returns at once; any other name falls through to the base. For example,
            // GetStringValue("Status") matches nothing here, because Status is an int.
            if (sName.CompareTo("TableName") == 0)
                return TableName;
            if (sName.CompareTo("LastModified") == 0)
                return LastModified;
            if (sName.CompareTo("LastRun") == 0)
                return LastRun;
            if (sName.CompareTo("Info") == 0)
                return Info;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            // Only the three int columns are answered here; everything else is the base's result.
            if (sName.CompareTo("Status") == 0)
                return Status;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;

            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("lLastModified") == 0)
                return lLastModified;
            if (sName.CompareTo("lLastRun") == 0)
                return lLastRun;

            return base.GetInt64Value(sName);
        }

        public override void ConvertDates()
        {
            // Overwrites both tick fields from their strings. For example, after
            // SetStringValue("LastRun", s), lLastRun still holds the previous ticks until this
            // runs.
            lLastModified = LQDate.GetInt64TicksFromDateTime(LastModified);
            lLastRun = LQDate.GetInt64TicksFromDateTime(LastRun);
        }

        public string LastModifiedCalc()
        {
            // Reads the tick field rather than the LastModified string, so it reflects the last
            // ConvertDates or SetInt64Value, not a newer string.
            return LQDate.GetStringFromInt64DateTicks(lLastModified);
        }

        public string LastRunCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lLastRun);
        }        
        
        public string TableName { get; set; }
        public string LastModified { get; set; }
        public long lLastModified { get; set; }
        public string LastRun { get; set; }
        public long lLastRun { get; set; }
        public int Status { get; set; }
        public string Info { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }

        /// <summary>
        /// SQLite.Ignore keeps Children out of the mapped table columns.
        /// </summary>
        [SQLite.Ignore]
        public System.Collections.Generic.List<Type> Children { get; set; }

        /// <summary>
        /// A constant true; it is also ignored by the SQLite mapping, so it is never stored.
        /// </summary>
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
    }

    /// <summary>
    /// Local counterpart with the same nine columns. It also carries a reference to the
    /// server-shaped object it was copied from, and it has no Children list.
    /// </summary>
    public class Radius360SyncStatusLocal : GenericItem
    {
        /// <summary>
        /// Mirrors the server model's constructor apart from the table names. The same rule
        /// applies: AddField names must match the literals in the overrides.
        /// </summary>
        public Radius360SyncStatusLocal ()
		{
            m_sTableName = "Radius360SyncStatusLocal";
            m_sAPITableName = "UNKNWON";
            m_sHumanReadableName = "Radius360 Sync Status Local";
            m_sHumanReadablePluralName = "Radius360 Sync Status Local";
            m_isCustomfieldTable = false;

            TableName = string.Empty;
            LastModified = string.Empty;
            lLastModified = 0;
            LastRun = string.Empty;
            lLastRun = 0;
            Status = 0;
            Info = string.Empty;
            IsDeleted = 0;
            SyncPending = 0;

            AddField("TableName", "string");
            AddField("LastModified", "string");
            AddField("lLastModified", "long");
            AddField("LastRun", "string");
            AddField("lLastRun", "long");
            AddField("Status", "int");
            AddField("Info", "string");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("Status") == 0)
                Status = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;

            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("lLastModified") == 0)
                lLastModified = lValue;
            if (sName.CompareTo("lLastRun") == 0)
                lLastRun = lValue;

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("TableName") == 0)
                TableName = sValue;
            if (sName.CompareTo("LastModified") == 0)
                LastModified = sValue;
            if (sName.CompareTo("LastRun") == 0)
                LastRun = sValue;
            if (sName.CompareTo("Info") == 0)
                Info = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("TableName") == 0)
                return TableName;
            if (sName.CompareTo("LastModified") == 0)
                return LastModified;
            if (sName.CompareTo("LastRun") == 0)
                return LastRun;
            if (sName.CompareTo("Info") == 0)
                return Info;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("Status") == 0)
                return Status;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;

            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("lLastModified") == 0)
                return lLastModified;
            if (sName.CompareTo("lLastRun") == 0)
                return lLastRun;

            return base.GetInt64Value(sName);
        }

        public override void ConvertDates()
        {
            // Same conversion as the server model: the ticks are rebuilt from the LastModified and
            // LastRun strings.
            lLastModified = LQDate.GetInt64TicksFromDateTime(LastModified);
            lLastRun = LQDate.GetInt64TicksFromDateTime(LastRun);
        }

        public string LastModifiedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lLastModified);
        }

        public string LastRunCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lLastRun);
        }

        /// <summary>
        /// Copies ID, both date forms, Status and Info from aStatus. IsDeleted, SyncPending and
        /// ParentModel keep their current values. The ticks are copied as they stand on aStatus
        /// rather than recomputed, so they are only as current as aStatus's own ticks.
        /// </summary>
        public void CopyFromServer(Radius360SyncStatus aStatus)
        {
            ID = aStatus.ID;
            TableName = aStatus.TableName;
            LastModified = aStatus.LastModified;
            lLastModified = aStatus.lLastModified;
            LastRun = aStatus.LastRun;
            lLastRun = aStatus.lLastRun;
            Status = aStatus.Status;
            Info = aStatus.Info;
        }

        /// <summary>
        /// Returns the API table name of whichever object bGeneric selects: dbCurrent when it is
        /// true, dbCurrentN otherwise. The other argument is not read.
        /// </summary>
        public static string GetCurrentTableName(bool bGeneric, GenericItem dbCurrent, NonIdItem dbCurrentN)
        {
            string sTableName = string.Empty;

            if (bGeneric)
            {
                sTableName = dbCurrent.m_sAPITableName;
            }
            else
            {
                sTableName = dbCurrentN.m_sAPITableName;
            }

            // The only rewrite: "Warehouse/AccountInventories" becomes "AccountInventory", and any
            // other name comes back unchanged.
            if (sTableName.Equals("Warehouse/AccountInventories"))
            {
                sTableName = "AccountInventory";
            }

            return sTableName;
        }

        public string TableName { get; set; }
        public string LastModified { get; set; }
        public long lLastModified { get; set; }
        public string LastRun { get; set; }
        public long lLastRun { get; set; }
        public int Status { get; set; }
        public string Info { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// Ignored by SQLite and not assigned by CopyFromServer, so whoever needs the link must set
        /// it themselves.
        /// </summary>
        [SQLite.Ignore]
        public Radius360SyncStatus ParentModel { get; set; }
    }
}
