/*
 * ItemLineItem is a row model that links an item and a line item, each given by an id, a type and
 * a type id. Its constructor registers ten typed columns. Its name-keyed get/set overrides read
 * and write those columns and hand other names to GenericItem. There are no double overrides, so
 * double access by name goes straight to the base. ConvertDates turns the TimeModified text into
 * ITimeModified, and UpdatedCalc turns it back.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;

namespace BelraTro.Models
{
    public class ItemLineItem : GenericItem
    {
        /// <summary>
        /// All strings start as "" and the ints and the long as 0. The readable singular and plural
        /// names are both "Item LineItem".
        /// </summary>
        public ItemLineItem()
        {
            m_sTableName = "ItemLineItem";
            m_sAPITableName = "ItemLineItem";
            
            m_sHumanReadableName = "Item LineItem";
            m_sHumanReadablePluralName = "Item LineItem";
            // Sync table name copies the API table name, "ItemLineItem".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            //valuetype - empty string/list;
            //objecttype - null;
            //intValue - 0;
            ItemId = "";
            ItemType = "";
            LineItemType = "";
            ItemTypeId = "";
            LineItemId = "";
            LineItemTypeId = "";
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;

            AddField("ItemId", "string");
            AddField("ItemType", "string");
            AddField("LineItemType", "string");
            AddField("ItemTypeId", "string");
            AddField("LineItemId", "string");
            AddField("LineItemTypeId", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");

        }


        /// <summary>
        /// Example: SetInt32Value("SyncPending", 1) sets SyncPending and then forwards the pair to
        /// the base; unmatched names reach only the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Sets the tick value directly, without touching the TimeModified text.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Exact, case-sensitive matches; every call, matched or not, ends by passing the pair to
        /// the base. Setting TimeModified does not refresh ITimeModified.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("ItemId") == 0)
                ItemId = sValue;
            if (sName.CompareTo("ItemType") == 0)
                ItemType = sValue;
            if (sName.CompareTo("LineItemType") == 0)
                LineItemType = sValue;
            if (sName.CompareTo("ItemTypeId") == 0)
                ItemTypeId = sValue;
            if (sName.CompareTo("LineItemId") == 0)
                LineItemId = sValue;
            if (sName.CompareTo("LineItemTypeId") == 0)
                LineItemTypeId = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;


            base.SetStringValue(sName, sValue);
        }
        /// <summary>
        /// First match returns without asking the base; for example, "LineItemTypeId" returns that
        /// property, while "IsDeleted" falls through because it is an int column.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ItemId") == 0)
                return ItemId;
            if (sName.CompareTo("ItemType") == 0)
                return ItemType;
            if (sName.CompareTo("LineItemType") == 0)
                return LineItemType;
            if (sName.CompareTo("ItemTypeId") == 0)
                return ItemTypeId;
            if (sName.CompareTo("LineItemId") == 0)
                return LineItemId;
            if (sName.CompareTo("LineItemTypeId") == 0)
                return LineItemTypeId;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;

            return base.GetStringValue(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;

            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Rebuilds ITimeModified from the TimeModified text through LQDate; run it after
        /// TimeModified changes so both agree.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);

        }


        /// <summary>
        /// Reverse of ConvertDates; it reflects only the current ITimeModified.
        /// </summary>
        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }



        public string ItemId { get; set; }
        public string ItemType { get; set; }
        public string LineItemType { get; set; }
        public string ItemTypeId { get; set; }
        public string LineItemId { get; set; }
        public string LineItemTypeId { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// In-memory link typed as ItemType rather than Item, and kept out of the table by
        /// [Ignore].
        /// </summary>
        [Ignore]
        public ItemType ParentModel { get; set; }


        /// <summary>
        /// Constant true, not a column.
        /// </summary>
        [Ignore]
        public bool IsPut
        {
            get { return true; }
        }

    }

}
