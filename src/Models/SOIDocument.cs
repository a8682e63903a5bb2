/*
 * Defines a document record on the GenericItem framework. The constructor sets the local and sync
 * table names, gives every property a non-null default and registers each field name with a type
 * name through AddField. The overridden Get/Set methods let generic code read or write a field by
 * name. Each method handles only the fields whose registered type matches it and passes any other
 * name to the base class. The string TimeModified and the numeric ITimeModified are linked only by
 * ConvertDates, which must run after the string is set for the number to follow.
 */
using System;
using BelraTro.Helpers;
using System.ComponentModel.DataAnnotations.Schema;

namespace BelraTro.Models
{
    public class SOIDocument : GenericItem
    {
        public SOIDocument()
        {
            m_sTableName = "SOIDocument";
            m_sAPITableName = "SOIDocument";
            m_sHumanReadableName = "Document";
            m_sHumanReadablePluralName = "SOIDocuments";

            // The sync name is copied from the API name, so renaming the API table renames the
            // sync table too.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Strings start empty and numbers at zero, so a freshly constructed record never
            // returns null from its getters.
            ReferenceId = string.Empty;
            CustomerId = string.Empty;
            SignatureBase64 = string.Empty;
            Name = string.Empty;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            ITimeCreated = 0;
            IsDeleted = 0;
            DocumentType = 0;

            // The type name decides which accessor serves the field: "string" fields go through
            // Get/SetStringValue, "long" through the Int64 pair and "int" through the Int32 pair.
            // Adding a field needs a property, a line here and a branch in both matching methods.
            AddField("ReferenceId", "string");
            AddField("CustomerId", "string");
            AddField("SignatureBase64", "string");
            AddField("Name", "string");
            AddField("Identifier", "string");
            AddField("TimeModified", "string");
            AddField("TimeCreated", "string");
            AddField("ITimeModified", "long");
            AddField("ITimeCreated", "long");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("DocumentType", "int");
        }

        #region Property Get Methods

        /// <summary>
        /// Returns the int field whose name matches exactly under string.CompareTo; any other name,
        /// including a field registered under another type, falls through to the base class.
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
            if (sName.CompareTo("DocumentType") == 0)
            {
                return DocumentType;
            }
            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                return ITimeCreated;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// A null name makes the first CompareTo call throw, so callers must always pass a field
        /// name.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ReferenceId") == 0)
            {
                return ReferenceId;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }
            if (sName.CompareTo("SignatureBase64") == 0)
            {
                return SignatureBase64;
            }
            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }

            return base.GetStringValue(sName);
        }

        #endregion

        #region Property Set Methods

        /// <summary>
        /// Unlike the getters, the setters do not return after a match: the matching property is
        /// assigned, and the same name and value are then always passed to the base class as well.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("ReferenceId") == 0)
            {
                ReferenceId = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }
            if (sName.CompareTo("SignatureBase64") == 0)
            {
                SignatureBase64 = sValue;
            }
            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                TimeCreated = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                ITimeCreated = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }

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
            if (sName.CompareTo("DocumentType") == 0)
            {
                DocumentType = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }
        #endregion

        #region Properties

        [ForeignKey("ReferenceId")]
        public string ReferenceId { get; set; }

        public int DocumentType { get; set; }

        public string CustomerId { get; set; }

        public string Name { get; set; }

        public string SignatureBase64 { get; set; }

        public string Identifier { get; set; }

        public int SyncPending { get; set; }

        public int IsDeleted { get; set; }

        public string TimeModified { get; set; }

        public long ITimeModified { get; set; }

        public string TimeCreated { get; set; }

        public long ITimeCreated { get; set; }

        #endregion

        /// <summary>
        /// Only ITimeModified is recomputed; ITimeCreated keeps the zero from the constructor or
        /// whatever SetInt64Value stored.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Reads the numeric ITimeModified, not the TimeModified string, so it reflects the last
        /// ConvertDates or SetInt64Value rather than a later change to the string.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
    }
}
