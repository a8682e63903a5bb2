/*
 * Defines a child record of a unit of measure on the same GenericItem name-driven access. The
 * constructor names its tables, registers ten fields with type names and gives them non-null
 * starting values. The typed Set and Get overrides route a field name to its property, with
 * GenericItem handling any other name. UnitOfMeasureId is marked as a foreign key, ParentModel
 * holds an object that is never stored, and a second plain class carries the same text fields with
 * no registration.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using SQLite;
using BelraTro.Helpers;
using System.ComponentModel.DataAnnotations.Schema;

namespace BelraTro.Models
{
    public class UnitOfMeasureDefaultUnit : GenericItem
    {
        /// <summary>
        /// The registered names have to equal the property names and the strings tested in the
        /// overrides below, because values move between them by that name.
        /// </summary>
        public UnitOfMeasureDefaultUnit()
        {
            m_sTableName = "UnitOfMeasureDefaultUnit";
            m_sAPITableName = "UnitOfMeasureDefaultUnit";
            m_sHumanReadableName = "Unit Of Measure Default Unit";
            m_sHumanReadablePluralName = "Unit Of Measure Default Units";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("Unit", "string");
            AddField("UnitOfMeasureId", "string");
            AddField("UnitOfMeasureIdentifier", "string");
            AddField("UnitUsedFor", "string");
            AddField("IsDeleted", "int");
            AddField("ITimeModified", "long");
            AddField("ITimeCreated", "long");
            AddField("SyncPending", "int");
            TimeCreated = "";
            TimeModified = "";
            Unit = "";
            UnitOfMeasureId = "";
            UnitOfMeasureIdentifier = "";
            UnitUsedFor = "";
            IsDeleted = 0;
            ITimeModified = 0;
            ITimeCreated = 0;
            SyncPending = 0;
        }
        /// <summary>
        /// There are no double fields here, so both double accessors only delegate to the base and
        /// add nothing of their own.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// Both tick fields are accepted here, but ConvertDates fills only ITimeModified.
        /// ITimeCreated changes only through this setter or by direct assignment.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            if (sName.CompareTo("ITimeCreated") == 0)
                ITimeCreated = lValue;
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// A call with "TimeModified" updates only the text, and ITimeModified keeps its old value
        /// until ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Unit") == 0)
                Unit = sValue;
            if (sName.CompareTo("UnitOfMeasureId") == 0)
                UnitOfMeasureId = sValue;
            if (sName.CompareTo("UnitOfMeasureIdentifier") == 0)
                UnitOfMeasureIdentifier = sValue;
            if (sName.CompareTo("UnitUsedFor") == 0)
                UnitUsedFor = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;
            if (sName.CompareTo("TimeCreated") == 0)
                TimeCreated = sValue;
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// The check order differs from the setter, but each name matches exactly one branch, so
        /// the order does not change the result.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Unit") == 0)
                return Unit;
            if (sName.CompareTo("UnitOfMeasureId") == 0)
                return UnitOfMeasureId;
            if (sName.CompareTo("UnitUsedFor") == 0)
                return UnitUsedFor;
            if (sName.CompareTo("UnitOfMeasureIdentifier") == 0)
                return UnitOfMeasureIdentifier;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            if (sName.CompareTo("TimeCreated") == 0)
                return TimeCreated;
            return base.GetStringValue(sName);
        }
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
            if (sName.CompareTo("ITimeCreated") == 0)
                return ITimeCreated;
            return base.GetInt64Value(sName);
        }
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        public int IsDeleted { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// This attribute comes from System.ComponentModel.DataAnnotations.Schema rather than
        /// SQLite, and it names this same property.
        /// </summary>
        [ForeignKey("UnitOfMeasureId")]
        public string UnitOfMeasureId { get; set; }
        public string UnitOfMeasureIdentifier { get; set; }
        public string UnitUsedFor { get; set; }
        public long ITimeModified { get; set; }
        public long ITimeCreated { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// Ignore resolves to SQLite's attribute, so ParentModel is not stored in the table. The
        /// constructor leaves it null until something assigns it.
        /// </summary>
        [Ignore]
        public Models.UnitOfMeasure ParentModel { get; set; }
    }
    /// <summary>
    /// Holds the same text values and IsDeleted flag as the record above, but without the tick
    /// values, SyncPending or a parent link. It is not a GenericItem, so it has no table names and
    /// no name-based access.
    /// </summary>
    public class UnitOfMeasureDefaultUnitServer
    {
        public UnitOfMeasureDefaultUnitServer() { }
        public int IsDeleted { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public string Unit { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string UnitOfMeasureIdentifier { get; set; }
        public string UnitUsedFor { get; set; }
    }
}
