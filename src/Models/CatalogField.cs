/*
 * Maps a record holding a catalog id, a product custom field id and a display order onto
 * GenericItem's access-by-column-name scheme. The constructor names the table, sets defaults and
 * registers each column with a type tag through AddField. The typed Set and Get overrides then
 * route those same names to the properties. Every set is also passed on to the base class, and any
 * get that matches no name falls back to it. ConvertDates turns the TimeModified string into
 * ITimeModified ticks, and UpdatedCalc formats them back. CatalogFieldServer is a plain holder of
 * the same columns with an ID and without SyncPending or ITimeModified.
 */
namespace BelraTro.Models
{
    public class CatalogField : GenericItem
    {
        public CatalogField()
        {
            m_sTableName = "CatalogField";
            m_sAPITableName = "CatalogField";
            m_sHumanReadableName = "Catalog Field";
            m_sHumanReadablePluralName = "Catalog Fields";
            m_isCustomfieldTable = false;
            // Copies the API table name, so it must stay after m_sAPITableName is assigned; moving
            // it earlier would copy whatever the field held before.
            m_sRadiusSyncTableName = m_sAPITableName;

            // Strings start empty rather than null, so the string getters return empty text for a
            // freshly built item.
            CatalogId = string.Empty;
            ProductCustomFieldId = string.Empty;
            DisplayOrder = 0;
            Identifier = string.Empty;
            SyncPending = 0;

            TimeModified = string.Empty;
            ITimeModified = 0;
            IsDeleted = 0;

            // Each type tag matches the typed accessor that handles the name: "int" columns go
            // through the Int32 pair, "long" through the Int64 pair and "string" through the
            // String pair. A name asked for through the wrong typed getter is not matched here and
            // falls to the base class.
            AddField("CatalogId", "string");
            AddField("ProductCustomFieldId", "string");
            AddField("DisplayOrder", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            // Names are compared with CompareTo, a case-sensitive culture comparison, and a null
            // sName throws before any check. After a match the value still goes to the base class,
            // so the base sees every assignment, matched or not.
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
            if (sName.CompareTo("ProductCustomFieldId") == 0)
            {
                ProductCustomFieldId = sValue;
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

        public override string GetStringValue(string sName)
        {
            // A matched name returns the property and never consults the base; only unmatched
            // names reach base.GetStringValue.
            if (sName.CompareTo("CatalogId") == 0)
            {
                return CatalogId;
            }
            if (sName.CompareTo("ProductCustomFieldId") == 0)
            {
                return ProductCustomFieldId;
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
        /// Overwrites ITimeModified from the current TimeModified string via LQDate, so it must run
        /// after TimeModified is set; until it runs, ITimeModified keeps its old value, 0 after
        /// construction.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Works the other way from ConvertDates, formatting ITimeModified as a string without
        /// changing TimeModified.
        /// </summary>
        public string UpdatedCalc()
        {
            return Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string CatalogId { get; set; }
        public string ProductCustomFieldId { get; set; }
        public int DisplayOrder { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public Int64 ITimeModified { get; set; }
        public int IsDeleted { get; set; }

        /// <summary>
        /// Ignored by SQLite mapping, so the Catalog reference is never stored as a column; nothing
        /// in this class assigns it.
        /// </summary>
        [SQLite.Ignore] public Catalog ParentModel { get; set; }
        /// <summary>
        /// Always true, and also excluded from the table.
        /// </summary>
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
    }

    /// <summary>
    /// Same columns as CatalogField plus ID, minus SyncPending and ITimeModified, with no
    /// name-based accessors; the constructor leaves no string null.
    /// </summary>
    public class CatalogFieldServer
    {
        public CatalogFieldServer()
        {

            ID = string.Empty;
            CatalogId = string.Empty;
            ProductCustomFieldId = string.Empty;
            DisplayOrder = 0;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            IsDeleted = 0;
        }
        public string ID { get; set; }
        public string CatalogId { get; set; }
        public string ProductCustomFieldId { get; set; }
        public string Identifier { get; set; }
        public int DisplayOrder { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }

    }
}
