/*
 * Wraps a record holding a catalog id, a package id, a display order and sync bookkeeping, so
 * GenericItem code can read and write it by column name. The constructor fixes the table names,
 * gives each property a default and registers every column with a type tag. The typed overrides
 * answer exactly those names, push each set on to the base class and defer unknown gets to it.
 * ConvertDates fills ITimeModified from TimeModified, and UpdatedCalc formats it back.
 * CatalogPackageServer mirrors the columns as plain properties with an ID and without SyncPending
 * or ITimeModified.
 */
namespace BelraTro.Models
{
    public class CatalogPackage : GenericItem
    {

        public CatalogPackage()
        {
            m_sTableName = "CatalogPackage";
            m_sAPITableName = "CatalogPackage";
            m_sHumanReadableName = "Catalog Package";
            m_sHumanReadablePluralName = "Catalog Packages";
            m_isCustomfieldTable = false;
            // Reads m_sAPITableName, so this assignment has to follow the one above it.
            m_sRadiusSyncTableName = m_sAPITableName;

            CatalogId = string.Empty;
            PackageId = string.Empty;
            DisplayOrder = 0;
            Identifier = string.Empty;
            SyncPending = 0;

            // TimeModified and its tick form ITimeModified start as empty and 0; they only agree
            // after ConvertDates runs on a set TimeModified.
            TimeModified = string.Empty;
            ITimeModified = 0;
            IsDeleted = 0;

            // The type tags mirror the overrides: each "int" name is handled in the Int32 pair,
            // "long" in the Int64 pair and "string" in the String pair.
            AddField("CatalogId", "string");
            AddField("PackageId", "string");
            AddField("DisplayOrder", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
        }

        /// <summary>
        /// The three checks are independent ifs rather than else-ifs; since the names differ, at
        /// most one matches, and base.SetInt32Value is called either way.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("DisplayOrder") == 0)
            {
                DisplayOrder = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// ITimeModified is the only long column here; any other name passes straight through to
        /// the base.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("CatalogId") == 0)
            {
                CatalogId = sValue;
            }
            if (sName.CompareTo("PackageId") == 0)
            {
                PackageId = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns the property for a matched name without asking the base. For example,
        /// GetStringValue("DisplayOrder") matches nothing here, because DisplayOrder is an int, so
        /// the base class answers it.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("CatalogId") == 0)
            {
                return CatalogId;
            }
            if (sName.CompareTo("PackageId") == 0)
            {
                return PackageId;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }

            return base.GetStringValue(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            return base.GetInt64Value(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("DisplayOrder") == 0)
            {
                return DisplayOrder;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }

            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Recomputes ITimeModified from TimeModified on each call, discarding whatever tick value
        /// was loaded or set before.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public string UpdatedCalc()
        {
            return Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string CatalogId { get; set; }
        public string PackageId { get; set; }
        public int DisplayOrder { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public Int64 ITimeModified { get; set; }
        public int IsDeleted { get; set; }

        /// <summary>
        /// Excluded from SQLite mapping; it refers to a Catalog in memory only and is never
        /// assigned in this class.
        /// </summary>
        [SQLite.Ignore] public Catalog ParentModel { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
    }

    public class CatalogPackageServer
    {
        /// <summary>
        /// Initialises every string to empty and the ints to 0, so a new instance has no null
        /// members.
        /// </summary>
        public CatalogPackageServer()
        {

            ID = string.Empty;
            CatalogId = string.Empty;
            PackageId = string.Empty;
            DisplayOrder = 0;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            IsDeleted = 0;
        }
        public string ID { get; set; }
        public string CatalogId { get; set; }
        public string PackageId { get; set; }
        public int DisplayOrder { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }

    }
}
