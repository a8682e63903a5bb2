#pragma warning disable 1591
using System;


namespace BelraTro.Models
{
    /// <summary>
    /// One custom field value for one invoice, kept as its own synced table row and linked by
    /// InvoiceId or InvoiceIdentifier.
    /// </summary>
    public class InvoiceCustomFieldsData : GenericItem
    {
        public InvoiceCustomFieldsData()
        {
            // The name of the object for storage purposes
            m_sTableName = "InvoiceCustomFieldsData";

            // The name of the object when talking to the API
            m_sAPITableName = "InvoiceCustomFieldsData";

            // The readable name of the object
            m_sHumanReadableName = "InvoiceCustomFieldsData";

            // The readable plural name of the object
            m_sHumanReadablePluralName = "InvoiceCustomFieldsData";

            // The name of the table in the Radius Sync system
            m_sRadiusSyncTableName = m_sAPITableName;


            // Is it a custom class that inherits custom fields?
            m_isCustomfieldTable = false;


            // Defaults are "" or 0, so a new row reads as inactive (IsActive 0) and not deleted.
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            InvoiceId = string.Empty;
            InvoiceIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            TimeModified = string.Empty;
            IsActive = 0;
            IsDeleted = 0;

            // Every registered name must also be handled in the matching typed accessor below, or
            // the base class will get it.
            AddField("OwnerID", "string");
            AddField("CustomFieldId", "string");
            AddField("CustomFieldIdentifier", "string");
            AddField("DataExtValue", "string");
            AddField("InvoiceId", "string");
            AddField("InvoiceIdentifier", "string");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("SyncPending", "int");
            AddField("ITimeModified", "long");
            AddField("IsActive", "int");
            AddField("IsDeleted", "int");


        }

        /// <summary>
        /// There is no match-then-return; the base setter always runs too.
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
                ITimeModified = lValue;

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// A null sName throws at the first CompareTo.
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
            if (sName.CompareTo("InvoiceId") == 0)
                InvoiceId = sValue;
            if (sName.CompareTo("InvoiceIdentifier") == 0)
                InvoiceIdentifier = sValue;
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

            if (sName.CompareTo("InvoiceId") == 0)
                return InvoiceId;

            if (sName.CompareTo("InvoiceIdentifier") == 0)
                return InvoiceIdentifier;

            if (sName.CompareTo("TimeCreated") == 0)
                return TimeCreated;

            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;

            return base.GetStringValue(sName);
        }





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

        public override Int64 GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;


            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Only TimeModified has a tick twin here; TimeCreated stays text.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);

        }
        // The Id of the owner
        public string OwnerID
        { get; set; }

        //The id of the data name
        public string CustomFieldId
        { get; set; }

        public string CustomFieldIdentifier
        { get; set; }

        public string DataExtValue
        { get; set; }

        //The id of the invoice
        public string InvoiceId
        { get; set; }

        public string InvoiceIdentifier
        { get; set; }


        // Has this item been deleted by an office user
        public int IsDeleted
        { get; set; }

        // Is this current in use or has it been replaced? Normally used for beginning balances
        public int IsActive
        { get; set; }

        // The date and time the item was created
        public string TimeCreated
        { get; set; }

        // The timestamp when the Invoice was last modified
        public string TimeModified
        { get; set; }

        // Is this item sync'd with the master
        public int SyncPending
        { get; set; }

        public Int64 ITimeModified
        { get; set; }
    }

    // The online version of the data
    public class InvoiceCustomFieldsDataServer
    {
        public string ID
        { get; set; }

        // The Id of the owner
        public string OwnerID
        { get; set; }

        //The id of the data name
        public string CustomFieldId
        { get; set; }

        public string CustomFieldIdentifier
        { get; set; }

        public string DataExtValue
        { get; set; }

        //The id of the invoice
        public string InvoiceId
        { get; set; }

        public string InvoiceIdentifier
        { get; set; }


        // Has this item been deleted by an office user
        public int IsDeleted
        { get; set; }

        // Is this current in use or has it been replaced? Normally used for beginning balances
        public int IsActive
        { get; set; }

        // The date and time the item was created
        public string TimeCreated
        { get; set; }

        // The timestamp when the Invoice was last modified
        public string TimeModified
        { get; set; }

        // Is this item sync'd with the master
        public int SyncPending
        { get; set; }

        public Int64 ITimeModified
        { get; set; }



        /// <summary>
        /// Same "" and 0 defaults as the local model, so a fresh object serializes with no null
        /// strings.
        /// </summary>
        public InvoiceCustomFieldsDataServer() : base()
        {
            ID = string.Empty;
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            InvoiceId = string.Empty;
            TimeModified = string.Empty;
            InvoiceIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            IsDeleted = 0;
            IsActive = 0;
        }
    }
}
#pragma warning restore 1591
