/*
 * Describes one delivery acknowledgement link row that carries an ImageName text field beside its
 * invoice and acknowledgement keys. The constructor sets the table and display names, blanks all
 * eight mapped values and registers each with a type tag. The name-keyed overrides serve
 * "SyncPending" and "IsDeleted" as Int32, "ITimeModified" as Int64, and InvoiceId, AckNumber,
 * ImageName, Identifier and TimeModified as strings. Every other name is passed to GenericItem.
 * ConvertDates derives the tick count from the TimeModified text, and UpdatedCalc turns the ticks
 * back into text.
 */
using BelraTro.Helpers;
using SQLite;

namespace BelraTro.Models
{
    /// <summary>
    /// This class has the information that gets stored in the DeliveryAcknowledgementLink table.
    /// </summary>
    public class DeliveryAcknowledgementLink : GenericItem
    {
        public DeliveryAcknowledgementLink()
        {
            m_sTableName = "DeliveryAcknowledgementLink";
            m_sAPITableName = "DeliveryAcknowledgementLink";
            m_sHumanReadableName = "Delivery Acknowledgement Link";
            m_sHumanReadablePluralName = "Delivery Acknowledgement Links";
            // This copies the API name, so it has to follow the assignment of m_sAPITableName.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            InvoiceId = "";
            ImageName = "";
            AckNumber = "";
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            // Every data-carrying property is registered here with a tag that matches the accessor
            // pair serving it. The order of names differs from the order in which the properties
            // are declared.
            AddField("InvoiceId", "string");
            AddField("ImageName", "string");
            AddField("Identifier", "string");
            AddField("AckNumber", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            Children = new List<Type>();
        }

        public string InvoiceId { get; set; }
        public string ImageName { get; set; }
        public string AckNumber { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }

        /// <summary>
        /// sqlite-net skips [Ignore] members when mapping columns, so Children and the always-true
        /// IsPut are never stored.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }

        [Ignore]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// No double field is defined, so both double accessors only delegate to the base.
        /// </summary>
        public override void SetDoubleValue(String sName, Double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }
        public override void SetInt32Value(String sName, Int32 nValue)
        {
            // sName must be non-null. A matched name updates the property and is still forwarded
            // to the base, so both hold the value.
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;

            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;

            base.SetInt32Value(sName, nValue);
        }
        public override void SetInt64Value(String sName, Int64 lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;

            base.SetInt64Value(sName, lValue);
        }
        public override void SetStringValue(String sName, String sValue)
        {
            if (sName.CompareTo("InvoiceId") == 0)
                InvoiceId = sValue;
            if (sName.CompareTo("AckNumber") == 0)
                AckNumber = sValue;
            if (sName.CompareTo("ImageName") == 0)
                ImageName = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override String GetStringValue(String sName)
        {
            // A match returns the property directly without calling the base. Only unmatched names
            // fall through.
            if (sName.CompareTo("InvoiceId") == 0)
                return InvoiceId;
            if (sName.CompareTo("AckNumber") == 0)
                return AckNumber;
            if (sName.CompareTo("ImageName") == 0)
                return ImageName;
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;

            return base.GetStringValue(sName);
        }

        public override Double GetDoubleValue(String sName)
        {
            return base.GetDoubleValue(sName);
        }
        public override Int32 GetInt32Value(String sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;

            return base.GetInt32Value(sName);
        }
        public override Int64 GetInt64Value(String sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;

            return base.GetInt64Value(sName);
        }
        /// <summary>
        /// This must be run after TimeModified is set, since nothing else here refreshes
        /// ITimeModified from the text.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
    }
}
