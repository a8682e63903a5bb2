/*
 * Stores one custom-field value attached to a sales order as a GenericItem, following the same
 * pattern as SalesOrder. The constructor names the tables, defaults every property to an empty
 * string or zero and registers each field with AddField. The typed setters assign on an exact name
 * match and always pass the pair to the base class, while the getters return the first match or
 * defer to the base. ConvertDates derives ITimeModified from TimeModified.
 */
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class SalesOrderCustomFieldsData : GenericItem
    {
        /// <summary>
        /// All four names are the same string. m_sRadiusSyncTableName copies m_sAPITableName, so it
        /// must stay after that assignment.
        /// </summary>
        public SalesOrderCustomFieldsData()
        {
            m_sTableName = "SalesOrderCustomFieldsData";
            m_sAPITableName = "SalesOrderCustomFieldsData";
            m_sHumanReadableName = "SalesOrderCustomFieldsData";
            m_sHumanReadablePluralName = "SalesOrderCustomFieldsData";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            SalesOrderId = string.Empty;
            SalesOrderIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            TimeModified = string.Empty;
            IsActive = 0;
            IsDeleted = 0;

            // Registers eight string fields, three int fields and one long field. Each name here
            // must equal the key tested in the matching setter and getter.
            AddField("OwnerID", "string");
            AddField("CustomFieldId", "string");
            AddField("CustomFieldIdentifier", "string");
            AddField("DataExtValue", "string");
            AddField("SalesOrderId", "string");
            AddField("SalesOrderIdentifier", "string");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("SyncPending", "int");
            AddField("ITimeModified", "long");
            AddField("IsActive", "int");
            AddField("IsDeleted", "int");
        }

        /// <summary>
        /// Each if is independent and the names are distinct, so at most one property changes
        /// before base.SetInt32Value runs unconditionally.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;

            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("IsActive") == 0)
                IsActive = nValue;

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

        /// <summary>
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

            if (sName.CompareTo("SalesOrderId") == 0)
                SalesOrderId = sValue;

            if (sName.CompareTo("SalesOrderIdentifier") == 0)
                SalesOrderIdentifier = sValue;

            if (sName.CompareTo("TimeCreated") == 0)
                TimeCreated = sValue;

            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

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

            if (sName.CompareTo("SalesOrderId") == 0)
                return SalesOrderId;
            
            if (sName.CompareTo("SalesOrderIdentifier") == 0)
                return SalesOrderIdentifier;

            if (sName.CompareTo("TimeCreated") == 0)
                return TimeCreated;
            
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;

            return base.GetStringValue(sName);
        }

        /// <summary>
        /// No double or bool accessors are overridden, so those names are served only by the base
        /// class.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;

            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;

            if (sName.CompareTo("IsActive") == 0)
                return IsActive;

            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Only TimeModified has a tick twin; TimeCreated stays a string. This overwrites any
        /// ITimeModified value set through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public string OwnerID { get; set; }
        public string CustomFieldId { get; set; }
        public string CustomFieldIdentifier { get; set; }
        public string DataExtValue { get; set; }
        public string SalesOrderId { get; set; }
        public string SalesOrderIdentifier { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public int SyncPending { get; set; }
        public long ITimeModified { get; set; }
    }
}
