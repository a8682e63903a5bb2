/*
 * Describes one delivery acknowledgement row. The constructor sets the table and display names,
 * blanks every mapped value and registers seven fields with type tags. The overrides then let
 * callers read and write those fields by name: "SyncPending" and "IsDeleted" go through the Int32
 * pair, "ITimeModified" through the Int64 pair, and InvoiceId, AckNumber, Identifier and
 * TimeModified through the string pair. Any other name is handed to the GenericItem base.
 * ConvertDates and UpdatedCalc translate between the TimeModified text and its ITimeModified tick
 * count through LQDate.
 */
using BelraTro.Helpers;
using SQLite;

namespace BelraTro.Models
{
    /// <summary>
    /// This class has the information that gets stored in the DeliveryAcknowledgement table.
    /// </summary>
    public class DeliveryAcknowledgement : GenericItem
    {
        public DeliveryAcknowledgement()
        {
            m_sTableName = "DeliveryAcknowledgement";
            m_sAPITableName = "DeliveryAcknowledgement";
            m_sHumanReadableName = "Delivery Acknowledgement";
            m_sHumanReadablePluralName = "Delivery Acknowledgement";
            // The sync table name is copied from the API name, so this line must stay after the
            // one that sets m_sAPITableName for the two to match.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            InvoiceId = "";
            AckNumber = "";
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            // Each type tag matches the accessor pair that serves the name. ImageDocument has no
            // AddField entry and no case in the accessors, so only direct property access reaches
            // it, and the constructor leaves it unset.
            AddField("InvoiceId", "string");
            AddField("Identifier", "string");
            AddField("AckNumber", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            Children = new List<Type>();
        }

        public string InvoiceId { get; set; }
        public string ImageDocument { get; set; }
        public string AckNumber { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }

        /// <summary>
        /// [Ignore] keeps sqlite-net from mapping Children and IsPut to columns. Children starts as
        /// an empty list.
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

        public override void SetDoubleValue(String sName, Double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }
        public override void SetInt32Value(String sName, Int32 nValue)
        {
            // sName must not be null, because CompareTo is called on it. A matched name sets the
            // property and is still passed to the base, while an unmatched name reaches only the
            // base.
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
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override String GetStringValue(String sName)
        {
            // Unlike the setters, a matched name returns the property at once and the base is
            // never consulted.
            if (sName.CompareTo("InvoiceId") == 0)
                return InvoiceId;
            if (sName.CompareTo("AckNumber") == 0)
                return AckNumber;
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
        /// Nothing here runs ConvertDates when TimeModified changes, so callers must run it to keep
        /// ITimeModified in step. UpdatedCalc reads only the tick value.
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
