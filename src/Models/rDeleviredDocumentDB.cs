/*
 * Defines two shapes for a delivered document. DeliverdDocument is the stored row: its constructor
 * names the table "DeleviredDocument", blanks every value and registers nine fields with type
 * tags. Its overrides read and write StopId, DocumentNumber, DocumentType, Document, Identifier
 * and TimeModified as strings, the two flags as Int32 and ITimeModified as Int64, and pass any
 * other name to GenericItem. DeleviredDocumentServer is a plain property bag with an ID, the same
 * text fields and IsDeleted. It has no sync flag, tick value or name-keyed access, and no
 * conversion between the two types is defined here.
 */
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    /// <summary>
    /// This class has the information that gets stored in the DeleviredDocument table.
    /// </summary>
    public class DeliverdDocument : GenericItem
    {
        public DeliverdDocument()
        {
            // The table and API names use the string "DeleviredDocument", not the class name.
            // Anything that looks the table up by name must use that spelling.
            m_sTableName = "DeleviredDocument";
            m_sAPITableName = "DeleviredDocument";
            m_sHumanReadableName = "Delevired Document";
            m_sHumanReadablePluralName = "Delevired Documents";
            // This copies the API name, so it must follow that assignment.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            StopId = "";
            DocumentNumber = "";
            DocumentType = "";
            Document = "";
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            // The nine tags match the accessor pair for each name: text fields as "string", the
            // flags as "int" and the tick count as "long".
            AddField("StopId", "string");
            AddField("DocumentNumber", "string");
            AddField("DocumentType", "string");
            AddField("Document", "string");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            Children = new List<Type>();
        }

        public string StopId { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentType { get; set; }
        public string Document { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }

        [Ignore]
        public List<Type> Children { get; set; }

        /// <summary>
        /// IsPut always returns true. Because of [Ignore], sqlite-net does not store it or Children
        /// as columns.
        /// </summary>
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
            // sName must not be null because CompareTo is called on it. A matching name sets the
            // property and is also forwarded to the base, while any other name reaches only the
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
            if (sName.CompareTo("StopId") == 0)
                StopId = sValue;
            if (sName.CompareTo("DocumentNumber") == 0)
                DocumentNumber = sValue;
            if (sName.CompareTo("DocumentType") == 0)
                DocumentType = sValue;
            if (sName.CompareTo("Document") == 0)
                Document = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override String GetStringValue(String sName)
        {
            // A matching name returns the property at once without asking the base. For example,
            // "Document" yields the Document text, and an unknown name falls through to
            // GenericItem.
            if (sName.CompareTo("StopId") == 0)
                return StopId;
            if (sName.CompareTo("DocumentNumber") == 0)
                return DocumentNumber;
            if (sName.CompareTo("DocumentType") == 0)
                return DocumentType;
            if (sName.CompareTo("Document") == 0)
                return Document;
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
        public override void ConvertDates()
        {
            // ITimeModified is only as current as the last call here, since setting TimeModified
            // alone does not update it.
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
    }
    public class DeleviredDocumentServer
    {
        /// <summary>
        /// Every text property starts empty and IsDeleted starts at zero, so a new instance holds
        /// no null strings. TimeModified stays text here, with no tick companion.
        /// </summary>
        public DeleviredDocumentServer()
        {
            ID = "";
            StopId = "";
            DocumentNumber = "";
            DocumentType = "";
            Document = "";
            Identifier = "";
            TimeModified = "";
            IsDeleted = 0;
        }
        public string ID { get; set; }
        public string StopId { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentType { get; set; }
        public string Document { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
    }
}
