/*
 * Holds the link between a product and a catalog as a GenericItem row, plus a plain shape of the
 * same data. ProductCatalog's constructor sets its table names, empties every string, zeroes the
 * numbers and registers seven columns with AddField. The typed Get/Set overrides then map those
 * column names onto properties for by-name access. ProductCatalogServer does not derive from
 * GenericItem and has no AddField registration. It adds an ID, lacks SyncPending and
 * ITimeModified, and holds plain properties only.
 */
namespace BelraTro.Models
{
    public class ProductCatalog : GenericItem
    {
        public ProductCatalog()
        {
            m_sTableName = "ProductCatalog";
            m_sAPITableName = "ProductCatalog";
            m_sHumanReadableName = "ProductCatalog";
            m_sHumanReadablePluralName = "ProductCatalogs";
            // The sync table name is taken from the API name, so both read "ProductCatalog".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            ProductId = string.Empty;
            CatalogId = string.Empty;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            IsDeleted = 0;

            // Names here must match the literals in the accessors below, and each type tag matches
            // the accessor pair that serves the name: "long" for ITimeModified, "int" for
            // SyncPending and IsDeleted, "string" for the rest.
            AddField("ProductId", "string");
            AddField("CatalogId", "string");
            AddField("Identifier", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            // The collection expression yields an empty List<Type>. Children is marked Ignore
            // below, so sqlite-net maps no column for it.
            Children = [];
        }
        public override int GetInt32Value(string sName)
        {
            // Returns at the first match. Names other than these two go to the base class, because
            // ITimeModified is served only by GetInt64Value.
            if (sName.CompareTo("SyncPending") == 0) return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0) return IsDeleted;
            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0) return ITimeModified;
            return base.GetInt64Value(sName);
        }

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ProductId") == 0) return ProductId;
            if (sName.CompareTo("Identifier") == 0) return Identifier;
            if (sName.CompareTo("CatalogId") == 0) return CatalogId;
            if (sName.CompareTo("TimeModified") == 0) return TimeModified;
            return base.GetStringValue(sName);

        }

        public override void SetStringValue(string sName, string sValue)
        {
            // All four comparisons run on each call, and the base setter always runs after them,
            // so a matched name is passed on to GenericItem as well.
            if (sName.CompareTo("ProductId") == 0) ProductId = sValue;
            if (sName.CompareTo("Identifier") == 0) Identifier = sValue;
            if (sName.CompareTo("CatalogId") == 0) CatalogId = sValue;
            if (sName.CompareTo("TimeModified") == 0) TimeModified = sValue;
            base.SetStringValue(sName, sValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0) ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0) SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0) IsDeleted = nValue;
            base.SetInt32Value(sName, nValue);
        }

        public override void ConvertDates()
        {
            // Recomputes ITimeModified from TimeModified. The two stay in step only if this runs
            // after every TimeModified change, including one made through SetStringValue.
            ITimeModified = Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public string UpdatedCalc()
        {

            // Reverses the conversion above, producing a date string from ITimeModified alone.
            return Helpers.LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }

        public string ProductId { get; set; }
        public string CatalogId { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        [SQLite.IgnoreAttribute]
        public List<Type> Children { get; set; }

        // no need to apply updates on server as is done on client
        [SQLite.IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                // Constant true; the Ignore attribute keeps it out of the sqlite-net table
                // mapping.
                return true;
            }
        }

    }

    public class ProductCatalogServer
    {
        public string ID { get; set; }
        public string ProductId { get; set; }
        public string CatalogId { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// Every string starts empty rather than null and IsDeleted starts at 0, the same defaults
        /// ProductCatalog uses.
        /// </summary>
        public ProductCatalogServer()
        {

            ID = string.Empty;
            ProductId = string.Empty;
            CatalogId = string.Empty;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            IsDeleted = 0;
        }
    }
}
