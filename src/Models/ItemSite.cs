/*
 * Holds one item's stock figures at one inventory site as a GenericItem row. The constructor names
 * the table, gives every field a default and registers each field with a type string, and the
 * typed Set/Get overrides map those names onto the properties. Values go in and out by name
 * through the override that matches the registered type, so a double field like QuantityOnHand is
 * reached only through SetDoubleValue and GetDoubleValue. ConvertDates fills the two long fields
 * from their text twins, and UpdatedCalc and PurchaseOrderDateCalc turn those longs back into
 * text.
 */
using System;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class ItemSite : GenericItem
    {


        public ItemSite()
        {
           




            m_sTableName = "ItemSite";
            m_sAPITableName = "ItemSite";
            m_sHumanReadableName = "Item Site";
            m_sHumanReadablePluralName = "Item Sites";
            // Copies the API table name, so it must stay after the m_sAPITableName assignment;
            // placed above it, it would copy whatever value that field held before.
            m_sRadiusSyncTableName = this.m_sAPITableName;
            m_isCustomfieldTable = false;


            // Every string field starts as an empty string and every number as zero, so a by-name
            // read of a field that was never set returns these defaults rather than null.
            this.InventorySiteId = "";
            this.InventorySiteLocation = "";

            this.ItemIdentifier = "";

            this.InventorySite = "";

            this.ItemId = "";
            this.QuantityOnHand = 0;
            this.ReserveQty = 0;
            this.QuantityOnPurchaseOrders = 0;
            this.QuantityOnSalesOrders = 0;
            this.QuantityOnPendingTransfers = 0;
            this.QuantityRequiredByPendingBuildTxns = 0;
            this.QuantityToBeBuiltByPendingBuildTxns = 0;
            this.ReorderLevel = 0;
            this.ReserveQty = 0;

            this.TimeModified = "";
            this.ITimeModified = 0;
            this.SyncPending = 0;
            this.IsDeleted = 0;

            this.PurchaseOrderDate = "";
            this.lPurchaseOrderDate = 0;

            // Each name passed to AddField matches a property and a branch in the Set and Get
            // overrides for its type string; a new field needs all of these to be reachable by
            // name.
            this.AddField("InventorySiteId", "string");
            this.AddField("InventorySiteLocation", "string");
            this.AddField("ItemIdentifier", "string");
            this.AddField("InventorySite", "string");
            this.AddField("ItemId", "string");
            this.AddField("QuantityOnHand", "double");
            this.AddField("QuantityOnPurchaseOrders", "double");
            this.AddField("QuantityOnSalesOrders", "double");
            this.AddField("QuantityOnPendingTransfers", "double");

            this.AddField("QuantityRequiredByPendingBuildTxns", "double");
            this.AddField("QuantityToBeBuiltByPendingBuildTxns", "double");
            this.AddField("ReorderLevel", "double");
            this.AddField("ReserveQty", "double");
            this.AddField("TimeModified", "string");
            this.AddField("ITimeModified", "long");
            this.AddField("SyncPending", "int");
            this.AddField("IsDeleted", "int");
            this.AddField("PurchaseOrderDate", "string");
            this.AddField("lPurchaseOrderDate", "long");
        }

        /// <summary>
        /// Checks sName against each double field in turn with no else, so every comparison runs,
        /// and the base is always called afterwards. For example, SetDoubleValue("ReorderLevel", 5)
        /// sets ReorderLevel to 5 and then passes the same pair to the base. The match is exact and
        /// case-sensitive, and a null sName makes CompareTo throw.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("QuantityOnHand") == 0) this.QuantityOnHand = dbValue;
            if(sName.CompareTo("QuantityOnPurchaseOrders")==0) this.QuantityOnPurchaseOrders= dbValue;
            if (sName.CompareTo("QuantityOnSalesOrders") == 0) this.QuantityOnSalesOrders = dbValue;
            if (sName.CompareTo("QuantityOnPendingTransfers") == 0) this.QuantityOnPendingTransfers = dbValue;
            if (sName.CompareTo("QuantityRequiredByPendingBuildTxns") == 0) this.QuantityRequiredByPendingBuildTxns = dbValue;
            if (sName.CompareTo("QuantityToBeBuiltByPendingBuildTxns") == 0) this.QuantityToBeBuiltByPendingBuildTxns = dbValue;
            if (sName.CompareTo("ReorderLevel") == 0) this.ReorderLevel = dbValue;
            if (sName.CompareTo("ReserveQty") == 0) this.ReserveQty = dbValue;

            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Only SyncPending and IsDeleted are caught here; any other name, such as
        /// "QuantityOnHand", changes nothing on this class and reaches only the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0) this.SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0) this.IsDeleted = nValue;
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// ITimeModified and lPurchaseOrderDate are matched by their exact spelling, including the
        /// leading letter.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0) this.ITimeModified = lValue;
            if (sName.CompareTo("lPurchaseOrderDate") == 0) this.lPurchaseOrderDate = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Each matching string property is set before the same pair goes on to the base, so
        /// callers see the property change whether or not the base also uses the value.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("InventorySiteId") == 0) this.InventorySiteId = sValue;
            if (sName.CompareTo("InventorySiteLocation") == 0) this.InventorySiteLocation = sValue;
            if (sName.CompareTo("ItemIdentifier") == 0) this.ItemIdentifier = sValue;
            if (sName.CompareTo("InventorySite") == 0) this.InventorySite = sValue;
            if (sName.CompareTo("ItemId") == 0) this.ItemId = sValue;
            if (sName.CompareTo("TimeModified") == 0) this.TimeModified = sValue;
            if (sName.CompareTo("PurchaseOrderDate") == 0) this.PurchaseOrderDate = sValue;

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns at the first match; any name not listed here, including a double field such as
        /// "ReorderLevel", falls through to the base's result.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("InventorySiteId") == 0) return this.InventorySiteId;
            if (sName.CompareTo("InventorySiteLocation") == 0) return this.InventorySiteLocation;
            if (sName.CompareTo("ItemIdentifier") == 0) return this.ItemIdentifier;
            if (sName.CompareTo("InventorySite") == 0) return this.InventorySite;
            if (sName.CompareTo("ItemId") == 0) return this.ItemId;
            if (sName.CompareTo("TimeModified") == 0) return this.TimeModified;
            if (sName.CompareTo("PurchaseOrderDate") == 0) return this.PurchaseOrderDate;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {

            if (sName.CompareTo("QuantityOnHand") == 0) return this.QuantityOnHand;
            if (sName.CompareTo("QuantityOnSalesOrders") == 0) return this.QuantityOnSalesOrders;
            if (sName.CompareTo("QuantityOnPurchaseOrders") == 0) return this.QuantityOnPurchaseOrders;
            if (sName.CompareTo("QuantityOnPendingTransfers") == 0) return this.QuantityOnPendingTransfers;
            if (sName.CompareTo("QuantityRequiredByPendingBuildTxns") == 0) return this.QuantityRequiredByPendingBuildTxns;
            if (sName.CompareTo("QuantityToBeBuiltByPendingBuildTxns") == 0) return this.QuantityToBeBuiltByPendingBuildTxns;
            if (sName.CompareTo("ReorderLevel") == 0) return this.ReorderLevel;
            if (sName.CompareTo("ReserveQty") == 0) return this.ReserveQty;

            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0) return this.SyncPending;
            if (sName.CompareTo("IsDeleted") == 0) return this.IsDeleted;

            return base.GetInt32Value(sName);
        }
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0) return this.ITimeModified;
            if (sName.CompareTo("lPurchaseOrderDate") == 0) return this.lPurchaseOrderDate;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Recomputes both longs from the current text fields through LQDate, so it should run
        /// after TimeModified and PurchaseOrderDate are set; any values stored earlier through
        /// SetInt64Value are overwritten each time, and the text takes precedence.
        /// </summary>
        public override void ConvertDates()
        {
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
            this.lPurchaseOrderDate = LQDate.GetInt64TicksFromDateTime(this.PurchaseOrderDate);
        }
        /// <summary>
        /// Works the other way from ConvertDates: it formats ITimeModified as text through LQDate
        /// and leaves TimeModified unchanged.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        public string PurchaseOrderDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.lPurchaseOrderDate);
        }
        public string InventorySiteId { get; set; }
        public string InventorySiteLocation { get; set; }
        public string ItemIdentifier { get; set; }
        public string InventorySite { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// Carries the DataAnnotations ForeignKey attribute under its own name; the by-name
        /// accessors treat it as a plain string.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("ItemId")]
        public string ItemId { get; set; }
        public double QuantityOnHand { get; set; }
        public double QuantityOnPurchaseOrders { get; set; }
        public double QuantityOnSalesOrders { get; set; }
        public double QuantityOnPendingTransfers { get; set; }
        public double QuantityRequiredByPendingBuildTxns { get; set; }
        public double QuantityToBeBuiltByPendingBuildTxns { get; set; }
        public double ReorderLevel { get; set; }
        public double ReserveQty { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// SQLite.Ignore keeps ParentModel out of the sqlite-net table mapping, and it has no
        /// AddField call, so it is reachable only as a property and starts null.
        /// </summary>
        [SQLite.Ignore]
        public Item ParentModel { get; set; }
        /// <summary>
        /// A computed value that is always true, has no setter and is ignored by the SQLite
        /// mapping.
        /// </summary>
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
        public string PurchaseOrderDate { get; set; }
        public long lPurchaseOrderDate { get; set; }
    }
}
