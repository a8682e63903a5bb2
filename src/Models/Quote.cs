/*
 * Defines the SalesRep record and a flat SalesRepServer counterpart. SalesRep registers each of
 * its columns by name and type string with the GenericItem base. Its typed accessor overrides then
 * handle name-keyed reads and writes by checking the name against each of its properties in turn,
 * falling back to the base class. Writes always continue to the base after a local match, while
 * reads return at the first match. The long ITimeModified is derived from the TimeModified string
 * only when ConvertDates runs, and UpdatedCalc formats it back into a string.
 */
using Newtonsoft.Json;
using BelraTro.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SQLite;

namespace BelraTro.Models
{
    /// <summary>
    /// A GenericItem subclass whose string, int and long columns mirror the AddField calls in its
    /// constructor; the typed accessor overrides have to cover the same names for a registered
    /// field to reach its property.
    /// </summary>
    public class SalesRep : GenericItem
    {

        public SalesRep()
        {
            // Table and display names are base-class fields set before registration; the sync
            // table name is copied from the API name, so changing m_sAPITableName here changes
            // both.
            m_sTableName = "SalesRep";
            m_sAPITableName = "SalesRep";
            m_sHumanReadableName = "Sales Rep";
            m_sHumanReadablePluralName = "Sales Reps";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            // Strings start empty and numbers at zero before any value is loaded through the
            // setters.
            Identifier = "";
            Initial = "";
            SalesRepEntity = "";
            SalesRepEntityId = "";
            SalesRepEntityIdentifier = "";
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            IsActive = 0;
            SyncPending = 0;
            InvoiceSerialNumber = 0;
            IsShow = 0;
            PriceOveride = 0;
            // Each name/type pair decides which override pair carries the field: "string" entries
            // go through Set/GetStringValue, "int" through the Int32 pair and "long" through the
            // Int64 pair. A new field needs an entry here and in both matching overrides.
            AddField("Identifier", "string");
            AddField("Initial", "string");
            AddField("SalesRepEntity", "string");
            AddField("SalesRepEntityId", "string");
            AddField("SalesRepEntityIdentifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("TimeCreated", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            AddField("IsShow", "int");
            AddField("InvoiceSerialNumber", "int");
            AddField("PriceOveride", "int");

            // Names SalesRepCustomerRelation as the only child type; that class holds a SalesRepId
            // and a ParentModel typed as SalesRep.
            Children = new List<Type>(
                 new Type[] {
                     typeof(SalesRepCustomerRelation),

            });


        }
        /// <summary>
        /// No double fields are declared here, so every call passes straight to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// Each test is a separate if with no else, so after a match the value is still handed to
        /// base.SetInt32Value. Names are compared with String.CompareTo, which is culture-sensitive
        /// and case-sensitive: SetInt32Value("IsShow", 1) sets IsShow to 1 and then calls the base,
        /// while "isshow" matches nothing here and only reaches the base. A null sName throws
        /// NullReferenceException at the first comparison.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("InvoiceSerialNumber") == 0)
            {
                InvoiceSerialNumber = nValue;
            }
            if (sName.CompareTo("IsShow") == 0)
            {
                IsShow = nValue;
            }
            if (sName.CompareTo("PriceOveride") == 0)
            {
                PriceOveride = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// Only ITimeModified is local; setting it here does not touch the TimeModified string.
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
        /// Setting TimeModified does not refresh ITimeModified; ConvertDates has to run afterwards
        /// for the tick value to follow.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("Initial") == 0)
            {
                Initial = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                TimeCreated = sValue;
            }
            if (sName.CompareTo("SalesRepEntity") == 0)
            {
                SalesRepEntity = sValue;
            }
            if (sName.CompareTo("SalesRepEntityIdentifier") == 0)
            {
                SalesRepEntityIdentifier = sValue;
            }
            if (sName.CompareTo("SalesRepEntityId") == 0)
            {
                SalesRepEntityId = sValue;
            }
            base.SetStringValue(sName, sValue);
        }


        /// <summary>
        /// Returns at the first matching name, so the base getter is consulted only for names not
        /// listed here; GetStringValue("Description"), for instance, goes to the base because this
        /// class declares no such property.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("Initial") == 0)
            {
                return Initial;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            if (sName.CompareTo("SalesRepEntity") == 0)
            {
                return SalesRepEntity;
            }
            if (sName.CompareTo("SalesRepEntityId") == 0)
            {
                return SalesRepEntityId;
            }
            if (sName.CompareTo("SalesRepEntityIdentifier") == 0)
            {
                return SalesRepEntityIdentifier;
            }
            return base.GetStringValue(sName);
        }
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// Same first-match pattern for the six int columns; an unknown name returns whatever
        /// base.GetInt32Value gives.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("InvoiceSerialNumber") == 0)
            {
                return InvoiceSerialNumber;
            }
            if (sName.CompareTo("IsShow") == 0)
            {
                return IsShow;
            }
            if (sName.CompareTo("PriceOveride") == 0)
            {
                return PriceOveride;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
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
        /// Derives the stored tick value from the TimeModified string through LQDate; otherwise
        /// ITimeModified changes only in the constructor or through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }


        /// <summary>
        /// Works in the opposite direction to ConvertDates, formatting ITimeModified via LQDate.
        /// The result follows the tick value, not later edits to the TimeModified text.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }


        public string Identifier { get; set; }
        public string SalesRepEntity { get; set; }
        public string Initial { get; set; }
        public string SalesRepEntityId { get; set; }
        public string SalesRepEntityIdentifier { get; set; }
        public string TimeModified { get; set; }
        public string TimeCreated { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public int SyncPending { get; set; }
        public int InvoiceSerialNumber { get; set; }
        public int IsShow { get; set; }
        public int PriceOveride { get; set; }
        /// <summary>
        /// The SQLite Ignore attribute keeps Children and IsPut out of the mapped table columns.
        /// </summary>
        [IgnoreAttribute]
        public List<Type> Children { get; set; }

        /// <summary>
        /// Always true for this type.
        /// </summary>
        [IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }
      

    }
    /// <summary>
    /// A plain property bag with no base class, field registration or typed accessors. Compared
    /// with SalesRep, it adds ID and Description and lacks SyncPending and ITimeModified.
    /// </summary>
    public class SalesRepServer
    {
        public SalesRepServer()
        {
            ID = "";
            Identifier = "";
            TimeModified = "";
            Initial = "";
            SalesRepEntityId = "";
            SalesRepEntity = "";
            SalesRepEntityIdentifier = "";
            TimeCreated = "";
            IsDeleted = 0;
            IsActive = 0;
            InvoiceSerialNumber = 0;
            PriceOveride = 0;
            IsShow = 0;
        }
        public string ID { get; set; }
        public string Description { get; set; }
        public string Identifier { get; set; }
        public string Initial { get; set; }
        public int InvoiceSerialNumber { get; set; }
        public int IsShow { get; set; }
        public int PriceOveride { get; set; }
        public string SalesRepEntity { get; set; }
        public string SalesRepEntityId { get; set; }
        public string SalesRepEntityIdentifier { get; set; }
        public string TimeModified { get; set; }
        public string TimeCreated { get; set; }
        public int IsActive { get; set; }
        public int IsDeleted { get; set; }

    }
}
