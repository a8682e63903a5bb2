/*
 * Holds one custom field value for an invoice line item as a SQLite row, read and written by
 * column name through the GenericItem base. The constructor sets the table names, gives each
 * property an empty or zero start value and registers fourteen columns with AddField. The string,
 * int and long Set/Get overrides map a column name to its property; setters always pass the call
 * on to the base, and getters fall back to it for names they do not know. ConvertDates derives
 * ITimeModified from the TimeModified string.
 */
using SQLite;
using System;
using BelraTro.Helpers;
using System.Text.Json.Serialization;

namespace BelraTro.Models
{
    public class InvoiceLineItemCustomFieldsData : GenericItem
    {
        /// <summary>
        /// m_sRadiusSyncTableName copies m_sAPITableName, so it must stay after that assignment;
        /// the readable names are set to the table name itself, and m_isCustomfieldTable is set to
        /// false.
        /// </summary>
        public InvoiceLineItemCustomFieldsData() : base()
        {
            m_sTableName = "InvoiceLineItemCustomFieldsData";
            m_sAPITableName = "InvoiceLineItemCustomFieldsData";
            m_sHumanReadableName = "InvoiceLineItemCustomFieldsData";
            m_sHumanReadablePluralName = "InvoiceLineItemCustomFieldsData";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Every string starts as string.Empty and every number at zero, so a value read by
            // name before it is set is "" or 0, not null.
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            InvoiceId = string.Empty;
            InvoiceIdentifier = string.Empty;
            InvoiceLineItemId = string.Empty;
            InvoiceLineItemIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0L;
            TimeModified = string.Empty;
            IsActive = 0;
            IsDeleted = 0;

            // The fourteen keys match the properties below one for one and carry no trailing
            // spaces; each must equal the string tested in the overrides exactly, or the name
            // falls through to the base.
            AddField("OwnerID", "string");
            AddField("CustomFieldId", "string");
            AddField("CustomFieldIdentifier", "string");
            AddField("DataExtValue", "string");
            AddField("InvoiceId", "string");
            AddField("InvoiceIdentifier", "string");
            AddField("InvoiceLineItemId", "string");
            AddField("InvoiceLineItemIdentifier", "string");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("SyncPending", "int");
            AddField("ITimeModified", "long");
            AddField("IsActive", "int");
            AddField("IsDeleted", "int");
        }

        /// <summary>
        /// Sets SyncPending, IsDeleted or IsActive on a match and always forwards the call to
        /// base.SetInt32Value afterwards; sName must not be null, since CompareTo is called on it.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// ITimeModified is the only long column here, so a call for any other name changes only
        /// what the base handles.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Tests ten string keys; whole names are compared, so "InvoiceId" does not also match
        /// "InvoiceIdentifier", and every call ends in base.SetStringValue.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("OwnerID") == 0)
            {
                OwnerID = sValue;
            }
            if (sName.CompareTo("CustomFieldId") == 0)
            {
                CustomFieldId = sValue;
            }
            if (sName.CompareTo("CustomFieldIdentifier") == 0)
            {
                CustomFieldIdentifier = sValue;
            }
            if (sName.CompareTo("DataExtValue") == 0)
            {
                DataExtValue = sValue;
            }
            if (sName.CompareTo("InvoiceId") == 0)
            {
                InvoiceId = sValue;
            }
            if (sName.CompareTo("InvoiceIdentifier") == 0)
            {
                InvoiceIdentifier = sValue;
            }
            if (sName.CompareTo("InvoiceLineItemId") == 0)
            {
                InvoiceLineItemId = sValue;
            }
            if (sName.CompareTo("InvoiceLineItemIdentifier") == 0)
            {
                InvoiceLineItemIdentifier = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                TimeCreated = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns the first matching property; names outside the ten keys get the base's answer.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("OwnerID") == 0)
            {
                return OwnerID;
            }
            if (sName.CompareTo("CustomFieldId") == 0)
            {
                return CustomFieldId;
            }
            if (sName.CompareTo("CustomFieldIdentifier") == 0)
            {
                return CustomFieldIdentifier;
            }
            if (sName.CompareTo("DataExtValue") == 0)
            {
                return DataExtValue;
            }
            if (sName.CompareTo("InvoiceId") == 0)
            {
                return InvoiceId;
            }
            if (sName.CompareTo("InvoiceIdentifier") == 0)
            {
                return InvoiceIdentifier;
            }
            if (sName.CompareTo("InvoiceLineItemId") == 0)
            {
                return InvoiceLineItemId;
            }
            if (sName.CompareTo("InvoiceLineItemIdentifier") == 0)
            {
                return InvoiceLineItemIdentifier;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Reads the three int columns written by SetInt32Value; other names go to the base.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Returns ITimeModified by name, or the base's answer for any other name.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Only ITimeModified is derived, from TimeModified through LQDate; TimeCreated has no tick
        /// column in this class and stays a plain string.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// These properties match the fourteen AddField keys one for one and are what the
        /// name-based overrides above read and write.
        /// </summary>
        public string OwnerID { get; set; }
        public string CustomFieldId { get; set; }
        public string CustomFieldIdentifier { get; set; }
        public string DataExtValue { get; set; }
        public string InvoiceId { get; set; }
        public string InvoiceIdentifier { get; set; }
        public string InvoiceLineItemId { get; set; }
        public string InvoiceLineItemIdentifier { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public int SyncPending { get; set; }
        public long ITimeModified { get; set; }
    }
}
