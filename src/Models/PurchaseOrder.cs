/*
 * Models a purchase order header as a GenericItem, with a nested plain PurchaseOrderServer class
 * carrying the same business fields. The constructor sets table and display names, starts every
 * property at an empty string or zero and registers twenty-five columns with AddField, each tagged
 * string, int, double or long. The typed Get/Set overrides route those names to properties, and
 * ItemCount is reachable through both the int and double pairs. ConvertDates derives ITimeModified
 * from TimeModified. The static using brings PurchaseOrder's nested types, such as
 * PurchaseOrderServer, into scope for this file.
 */
using BelraTro.Helpers;
using static BelraTro.Models.PurchaseOrder;

namespace BelraTro.Models
{
    public class PurchaseOrder : GenericItem
    {
        public PurchaseOrder()
        {
            m_sTableName = "PurchaseOrder";
            m_sAPITableName = "PurchaseOrder";
            m_sHumanReadableName = "Purchase Order";
            m_sHumanReadablePluralName = "Purchase Orders";
            // The sync table name mirrors the API name, so both read "PurchaseOrder"; only the
            // human-readable names contain a space.
            m_sRadiusSyncTableName = this.m_sAPITableName;

            m_isCustomfieldTable = false;

            // Every string starts empty rather than null, so the string getter returns "" for
            // fields never set, and every numeric field starts at zero.
            TxnNumber = 0;
            ReferenceNumber = string.Empty;
            TxnDate = string.Empty;
            DueDate = string.Empty;
            ExpectedDate = string.Empty;
            FOB = string.Empty;
            TotalAmount = 0;
            Memo = string.Empty;
            VendorMsg = string.Empty;
            Other1 = string.Empty;
            Other2 = string.Empty;
            VendorId = string.Empty;
            InventorySiteId = string.Empty;
            ShipMethodId = string.Empty;
            BillingAddress = string.Empty;
            BillingNote = string.Empty;
            ShippingAddress = string.Empty;
            ShippingNote = string.Empty;
            ItemCount = 0;
            ItemQuantity = 0;
            IsDeleted = 0;
            TimeModified = "";
            ITimeModified = 0;
            TimeCreated = string.Empty;
            SyncPending = 0;


            // Each type tag matches the accessor pair that handles the name here. "double" is used
            // for TotalAmount and ItemQuantity, "long" for ITimeModified, and "int" for TxnNumber,
            // ItemCount, IsDeleted and SyncPending. "string" is used for the rest.
            AddField("TxnNumber", "int");
            AddField("ReferenceNumber", "string");
            AddField("TxnDate", "string");
            AddField("DueDate", "string");
            AddField("ExpectedDate", "string");
            AddField("FOB", "string");
            AddField("TotalAmount", "double");
            AddField("Memo", "string");
            AddField("VendorMsg", "string");
            AddField("Other1", "string");
            AddField("Other2", "string");
            AddField("VendorId", "string");
            AddField("InventorySiteId", "string");
            AddField("ShipMethodId", "string");
            AddField("BillingAddress", "string");
            AddField("BillingNote", "string");
            AddField("ShippingAddress", "string");
            AddField("ShippingNote", "string");
            AddField("ItemCount", "int");
            AddField("ItemQuantity", "double");
            AddField("IsDeleted", "int");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("SyncPending", "int");
        }
        /// <summary>
        /// ItemCount is a double property registered as "int", so it is read and written through
        /// the int accessors and also here alongside TotalAmount and ItemQuantity.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            // For example, SetDoubleValue("ItemCount", 2.75) stores 2.75, while the int route
            // below can only store whole values such as 3.0. The base setter still runs for every
            // name.
            if (sName.CompareTo("TotalAmount") == 0) TotalAmount = dbValue;
            if (sName.CompareTo("ItemQuantity") == 0) ItemQuantity = dbValue;
            if (sName.CompareTo("ItemCount") == 0) ItemCount = dbValue;
            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("TxnNumber") == 0) TxnNumber = nValue;
            if (sName.CompareTo("IsDeleted") == 0) IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0) SyncPending = nValue;
            // An int widens to double without loss, so SetInt32Value("ItemCount", 3) leaves
            // ItemCount at 3.0.
            if (sName.CompareTo("ItemCount") == 0) ItemCount = nValue;
            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            // ITimeModified is the only long column, so every other name goes straight on to the
            // base class.
            if (sName.CompareTo("ITimeModified") == 0) ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        public override void SetStringValue(string sName, string sValue)
        {
            // Eighteen string names are compared one after another with no early exit, and the
            // base setter runs after all of them regardless of a match.
            if (sName.CompareTo("ReferenceNumber") == 0) ReferenceNumber = sValue;
            if (sName.CompareTo("TxnDate") == 0) TxnDate = sValue;
            if (sName.CompareTo("DueDate") == 0) DueDate = sValue;
            if (sName.CompareTo("ExpectedDate") == 0) ExpectedDate = sValue;
            if (sName.CompareTo("FOB") == 0) FOB = sValue;
            if (sName.CompareTo("Memo") == 0) Memo = sValue;
            if (sName.CompareTo("VendorMsg") == 0) VendorMsg = sValue;
            if (sName.CompareTo("Other1") == 0) Other1 = sValue;
            if (sName.CompareTo("Other2") == 0) Other2 = sValue;
            if (sName.CompareTo("VendorId") == 0) VendorId = sValue;
            if (sName.CompareTo("InventorySiteId") == 0) InventorySiteId = sValue;
            if (sName.CompareTo("ShipMethodId") == 0) ShipMethodId = sValue;
            if (sName.CompareTo("BillingAddress") == 0) BillingAddress = sValue;
            if (sName.CompareTo("BillingNote") == 0) BillingNote = sValue;
            if (sName.CompareTo("ShippingAddress") == 0) ShippingAddress = sValue;
            if (sName.CompareTo("ShippingNote") == 0) ShippingNote = sValue;
            if (sName.CompareTo("TimeCreated") == 0) TimeCreated = sValue;
            if (sName.CompareTo("TimeModified") == 0) TimeModified = sValue;
            base.SetStringValue(sName, sValue);
        }
        public override string GetStringValue(string sName)
        {
            // Returns at the first match. A name missing from this list, including one that
            // differs only in case, falls through to the base class.
            if (sName.CompareTo("ReferenceNumber") == 0) return ReferenceNumber;
            if (sName.CompareTo("TxnDate") == 0) return TxnDate;
            if (sName.CompareTo("DueDate") == 0) return DueDate;
            if (sName.CompareTo("ExpectedDate") == 0) return ExpectedDate;
            if (sName.CompareTo("FOB") == 0) return FOB;
            if (sName.CompareTo("Memo") == 0) return Memo;
            if (sName.CompareTo("VendorMsg") == 0) return VendorMsg;
            if (sName.CompareTo("Other1") == 0) return Other1;
            if (sName.CompareTo("Other2") == 0) return Other2;
            if (sName.CompareTo("VendorId") == 0) return VendorId;
            if (sName.CompareTo("InventorySiteId") == 0) return InventorySiteId;
            if (sName.CompareTo("ShipMethodId") == 0) return ShipMethodId;
            if (sName.CompareTo("BillingAddress") == 0) return BillingAddress;
            if (sName.CompareTo("BillingNote") == 0) return BillingNote;
            if (sName.CompareTo("ShippingAddress") == 0) return ShippingAddress;
            if (sName.CompareTo("ShippingNote") == 0) return ShippingNote;
            if (sName.CompareTo("TimeCreated") == 0) return TimeCreated;
            if (sName.CompareTo("TimeModified") == 0) return TimeModified;
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Covers only the "int" fields TxnNumber, SyncPending, IsDeleted and ItemCount.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("TxnNumber") == 0) return TxnNumber;
            if (sName.CompareTo("SyncPending") == 0) return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0) return IsDeleted;
            // The cast truncates toward zero: an ItemCount of 2.75 reads back as 2 here, but as
            // 2.75 through GetDoubleValue.
            if (sName.CompareTo("ItemCount") == 0) return (int)ItemCount;
            return base.GetInt32Value(sName);
        }
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("TotalAmount") == 0) return TotalAmount;
            if (sName.CompareTo("ItemQuantity") == 0) return ItemQuantity;
            // ItemCount is served here as well, so a double reader sees the full stored value,
            // fraction included.
            if (sName.CompareTo("ItemCount") == 0) return ItemCount;
            return base.GetDoubleValue(sName);
        }

        public override long GetInt64Value(string sName)
        {
            // Only ITimeModified is handled here; all other names go to the base class.
            if (sName.CompareTo("ITimeModified") == 0) return ITimeModified;
            return base.GetInt64Value(sName);
        }

        public override void ConvertDates()
        {
            // Recompute after any TimeModified change, such as SetStringValue("TimeModified",
            // ...). Otherwise ITimeModified keeps the previous ticks.
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
        public int TxnNumber { get; set; }
        public string ReferenceNumber { get; set; }
        public string TxnDate { get; set; }
        public string DueDate { get; set; }
        public string ExpectedDate { get; set; }
        public string FOB { get; set; }
        public double TotalAmount { get; set; }
        public string Memo { get; set; }
        public string VendorMsg { get; set; }
        public string Other1 { get; set; }
        public string Other2 { get; set; }
        public string VendorId { get; set; }
        public string InventorySiteId { get; set; }
        public string ShipMethodId { get; set; }
        public string BillingAddress { get; set; }
        public string BillingNote { get; set; }
        public string ShippingAddress { get; set; }
        public string ShippingNote { get; set; }
        /// <summary>
        /// Defaults to 0 and holds a fractional value only when written through SetDoubleValue.
        /// </summary>
        public double ItemCount { get; set; }
        public double ItemQuantity { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public int SyncPending { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }


        #region PurchaseOrderServer Class
        /// <summary>
        /// A plain nested class with no AddField registration and no by-name accessors. Unlike
        /// PurchaseOrder it has no ITimeModified, so time is carried only as the TimeModified
        /// string.
        /// </summary>
        public class PurchaseOrderServer
        {
            public PurchaseOrderServer()
            {

                // Defaults follow the PurchaseOrder constructor: empty strings and zero numbers.
                TxnNumber = 0;
                ReferenceNumber = string.Empty;
                TxnDate = string.Empty;
                DueDate = string.Empty;
                ExpectedDate = string.Empty;
                FOB = string.Empty;
                TotalAmount = 0;
                Memo = string.Empty;
                VendorMsg = string.Empty;
                Other1 = string.Empty;
                Other2 = string.Empty;
                VendorId = string.Empty;
                InventorySiteId = string.Empty;
                ShipMethodId = string.Empty;
                BillingAddress = string.Empty;
                BillingNote = string.Empty;
                ShippingAddress = string.Empty;
                ShippingNote = string.Empty;
                ItemCount = 0;
                ItemQuantity = 0;
                TimeCreated = string.Empty;
                SyncPending = 0;
                IsDeleted = 0;
            }

            public int TxnNumber { get; set; }
            public string ReferenceNumber { get; set; }
            public string TxnDate { get; set; }
            public string DueDate { get; set; }
            public string ExpectedDate { get; set; }
            public string FOB { get; set; }
            public double TotalAmount { get; set; }
            public string Memo { get; set; }
            public string VendorMsg { get; set; }
            public string Other1 { get; set; }
            public string Other2 { get; set; }
            public string VendorId { get; set; }
            public string InventorySiteId { get; set; }
            public string ShipMethodId { get; set; }
            public string BillingAddress { get; set; }
            public string BillingNote { get; set; }
            public string ShippingAddress { get; set; }
            public string ShippingNote { get; set; }
            /// <summary>
            /// Declared double, like PurchaseOrder.ItemCount, so the two properties share a type
            /// and a fractional count fits in either.
            /// </summary>
            public double ItemCount { get; set; }
            public double ItemQuantity { get; set; }
            public int IsDeleted { get; set; }
            public string TimeCreated { get; set; }
            public string TimeModified { get; set; }
            public int SyncPending { get; set; }
        }
        #endregion
    }
}
