/*
 * ItemCustomFieldsData is a row model holding one custom-field value for an item. It links the
 * value to the item through ItemId and ItemIdentifier, and to the field through CustomFieldId and
 * CustomFieldIdentifier. It follows the same pattern as Item: the constructor registers typed
 * columns, and the name-keyed get/set overrides read and write them, deferring any name they don't
 * know to GenericItem. TimeModified text is turned into the long ITimeModified by ConvertDates and
 * turned back by UpdatedCalc.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;

namespace BelraTro.Models
{
    public class ItemCustomFieldsData : GenericItem
    {
        /// <summary>
        /// Every table name, both human-readable names included, is "ItemCustomFieldsData". All
        /// strings start as string.Empty and all numbers as 0. The eleven AddField calls match,
        /// name for name, the properties handled by the overrides below.
        /// </summary>
        public ItemCustomFieldsData()
        {

            m_sTableName = "ItemCustomFieldsData";
            m_sAPITableName = "ItemCustomFieldsData";
            
            m_sHumanReadableName = "ItemCustomFieldsData";
            m_sHumanReadablePluralName = "ItemCustomFieldsData";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            //valuetype - empty string/list;
            //objecttype - null;
            //intValue - 0;
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            ItemId = string.Empty;
            ItemIdentifier = string.Empty;
            DataExtValue = string.Empty;
            Identifier  = string.Empty;
            TimeModified = string.Empty;
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;

            AddField("OwnerID", "string");
            AddField("CustomFieldId", "string");
            AddField("ItemId", "string");
            AddField("ItemIdentifier", "string");
            AddField("CustomFieldIdentifier", "string");
            AddField("Identifier", "string");
            AddField("DataExtValue", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");

        }

        /// <summary>
        /// Has no double columns of its own, so every call goes straight to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// Both ints are set when the name matches, and the pair is then always forwarded to the
        /// base, matched or not.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Matching is exact and case-sensitive; each matched name is also passed on to the base.
        /// Setting TimeModified here leaves ITimeModified unchanged until ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("OwnerID") == 0)
                OwnerID = sValue;
            if (sName.CompareTo("CustomFieldId") == 0)
                CustomFieldId = sValue;
            if (sName.CompareTo("CustomFieldIdentifier") == 0)
                CustomFieldIdentifier = sValue;
            if (sName.CompareTo("DataExtValue") == 0)
                DataExtValue = sValue;
            if (sName.CompareTo("ItemId") == 0)
                ItemId = sValue;
            if (sName.CompareTo("ItemIdentifier") == 0)
                ItemIdentifier = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;

            base.SetStringValue(sName, sValue);
        }
        /// <summary>
        /// First match wins and returns without asking the base; for example,
        /// GetStringValue("DataExtValue") returns the stored value, while
        /// GetStringValue("IsDeleted") falls through because that column is an int.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("OwnerID") == 0)
                return OwnerID;
            if (sName.CompareTo("CustomFieldId") == 0)
                return CustomFieldId;
            if (sName.CompareTo("CustomFieldIdentifier") == 0)
                return CustomFieldIdentifier;
            if (sName.CompareTo("DataExtValue") == 0)
                return DataExtValue;
            if (sName.CompareTo("ItemId") == 0)
                return ItemId;
            if (sName.CompareTo("ItemIdentifier") == 0)
                return ItemIdentifier;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;

            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Pure pass-through to the base, like SetDoubleValue.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Rederives ITimeModified from the TimeModified text through LQDate; run it after
        /// TimeModified changes so the two stay in step.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);

        }

        /// <summary>
        /// Gives back the text form of ITimeModified, so it reflects only the last ConvertDates or
        /// SetInt64Value.
        /// </summary>
        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }


        public string OwnerID { get; set; }
        public string CustomFieldId { get; set; }
        public string CustomFieldIdentifier { get; set; }
        public string DataExtValue { get; set; }
        /// <summary>
        /// DataAnnotations ForeignKey attribute naming ItemId, the column that ties this value to
        /// its item.
        /// </summary>
        [ForeignKey("ItemId")]
        public string ItemId { get; set; }
        public string ItemIdentifier { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// Reference to the owning item; [Ignore] keeps it out of the table, so it holds only what
        /// callers assign in memory.
        /// </summary>
        [Ignore]
        public Item ParentModel { get; set; }

        /// <summary>
        /// Always true and not a column.
        /// </summary>
        [Ignore]
        public bool IsPut
        {
            get { return true; }
        }

    }
}
