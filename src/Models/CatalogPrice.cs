/*
 * Represents a record linking a catalog id to a price list id, with a display order, a
 * default-for-sales-order flag and sync bookkeeping, exposed to GenericItem by column name. The
 * constructor sets the table names and defaults and registers nine columns with type tags. The
 * Int32, Int64, String and Bool override pairs resolve those names to properties, forward every
 * set to the base class and let it answer names they do not match. ConvertDates derives
 * ITimeModified ticks from the TimeModified string, and UpdatedCalc formats them back.
 * CatalogPriceServer carries the same data as plain properties with an ID and without SyncPending
 * or ITimeModified.
 */
namespace BelraTro.Models
{
    public class CatalogPrice : GenericItem
    {
        public CatalogPrice()
        {
            m_sTableName = "CatalogPrice";
            m_sAPITableName = "CatalogPrice";
            m_sHumanReadableName = "Catalog Price";
            m_sHumanReadablePluralName = "Catalog Prices";
            // Copies m_sAPITableName, which is already set above; the m_isCustomfieldTable
            // assignment that follows does not affect it.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            CatalogId = string.Empty;
            PriceListId = string.Empty;
            DisplayOrder = 0;
            Identifier = string.Empty;
            SyncPending = 0;
            IsDeleted = 0;

            TimeModified = string.Empty;
            ITimeModified = 0;
            // The flag defaults to false, so a price row is not the sales-order default unless it
            // is set through SetBoolValue or the property.
            IsDefaultPriceForSalesOrder = false;

            AddField("CatalogId", "string");
            AddField("PriceListId", "string");
            AddField("DisplayOrder", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            // The "bool" tag marks the one column here handled by SetBoolValue and GetBoolValue
            // rather than the numeric or string pairs.
            AddField("IsDefaultPriceForSalesOrder", "bool");
        }

        /// <summary>
        /// Each name is compared with CompareTo, a case-sensitive comparison, and a null sName
        /// throws. The value is stored on a match and is then handed to the base class in every
        /// case.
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
            if (sName.CompareTo("PriceListId") == 0)
            {
                PriceListId = sValue;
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
        /// Matching names return the property directly; names not listed here, including those of
        /// other types, are resolved by base.GetStringValue.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("CatalogId") == 0)
            {
                return CatalogId;
            }
            if (sName.CompareTo("PriceListId") == 0)
            {
                return PriceListId;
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
        /// Must run after TimeModified holds the date string; otherwise ITimeModified keeps its
        /// earlier value, which is 0 after construction.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public string UpdatedCalc()
        {
            return Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        /// <summary>
        /// Stores IsDefaultPriceForSalesOrder on a match and, like the other setters, still passes
        /// the pair to the base class.
        /// </summary>
        public override void SetBoolValue(string sName, bool bValue)
        {
            if (sName.CompareTo("IsDefaultPriceForSalesOrder") == 0)
            {
                IsDefaultPriceForSalesOrder = bValue;
            }

            base.SetBoolValue(sName, bValue);
        }

        /// <summary>
        /// Only IsDefaultPriceForSalesOrder is answered here; any other bool name is left to the
        /// base class.
        /// </summary>
        public override bool GetBoolValue(string sName)
        {
            if (sName.CompareTo("IsDefaultPriceForSalesOrder") == 0)
            {
                return IsDefaultPriceForSalesOrder;
            }

            return base.GetBoolValue(sName);
        }

        public string CatalogId { get; set; }
        public string PriceListId { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsDefaultPriceForSalesOrder { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public Int64 ITimeModified { get; set; }
        public int IsDeleted { get; set; }

        /// <summary>
        /// Not mapped to a column; holds a Catalog in memory only and is never assigned in this
        /// class.
        /// </summary>
        [SQLite.Ignore] public Catalog ParentModel { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
    }

    /// <summary>
    /// Plain property holder for the same price data plus ID, without the sync columns; every
    /// string starts empty and the flag false.
    /// </summary>
    public class CatalogPriceServer
    {
        public CatalogPriceServer()
        {

            ID = string.Empty;
            CatalogId = string.Empty;
            PriceListId = string.Empty;
            DisplayOrder = 0;
            IsDefaultPriceForSalesOrder = false;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            IsDeleted = 0;
        }
        public string ID { get; set; }
        public string CatalogId { get; set; }
        public string PriceListId { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsDefaultPriceForSalesOrder { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }

    }
}
