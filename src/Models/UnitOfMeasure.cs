/*
 * Defines a unit-of-measure record that plugs into GenericItem's name-driven field access. The
 * constructor sets the table names, gives each property a non-null starting value and registers
 * every field with a type name through AddField. The typed Set and Get overrides map a field name
 * to the matching property and fall through to GenericItem for any other name, so a caller can
 * move values by name without knowing the class. ConvertDates and UpdatedCalc convert between the
 * text TimeModified and the ticks in ITimeModified through LQDate, and Children lists the two
 * child record types.
 */
using BelraTro.Helpers;
using SQLite;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace BelraTro.Models
{
    public class UnitOfMeasure : GenericItem
    {
        /// <summary>
        /// Starting values are assigned so that no registered string property is null on a fresh
        /// object. Each name passed to AddField has to equal both the property name and the string
        /// tested in the Set and Get overrides. A registered name with no matching branch falls
        /// through to the base instead of reaching the property.
        /// </summary>
        public UnitOfMeasure()
        {
            m_sTableName = "UnitOfMeasure";
            m_sAPITableName = "UnitOfMeasure";
            m_sHumanReadableName = "UnitOfMeasure";
            m_sHumanReadablePluralName = "UnitOfMeasures";

            // The value is copied from m_sAPITableName at this point, so the two names stay equal
            // unless one is reassigned later.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            Identifier = "";
            Name = "";
            UnitCount = "";
            UnitCountCatalog = "";
            UnitCountPurchage = "";
            UnitCountShipping = "";
            UnitCountPriceList = "";
            PackUnit = 0;
            UOMSymbol = "";
            SplitPrice = 0.0;
            SplitQty = 0.0;
            SplitSymbol = "";
            Weight = "";
            WeightUnit = "";
            Formula = "";
            Conversion = "";
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;
            IsActive = 0;
            UnitOfMeasureType = "";
            BaseUnitName = "";
            BaseUnitAbbreviation = "";
            AddField("Identifier", "string");
            AddField("Name", "string");
            AddField("UnitCount", "string");
            AddField("UnitCountCatalog", "string");
            AddField("UnitCountPurchage", "string");
            AddField("UnitCountShipping", "string");
            AddField("UnitCountPriceList", "string");
            AddField("PackUnit", "int");
            AddField("UOMSymbol", "string");
            AddField("SplitPrice", "double");
            AddField("SplitQty", "double");
            AddField("SplitSymbol", "string");
            AddField("Weight", "string");
            AddField("WeightUnit", "string");
            AddField("Conversion", "string");
            AddField("Formula", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("IsActive", "int");
            AddField("UnitOfMeasureType", "string");
            AddField("BaseUnitName", "string");
            AddField("BaseUnitAbbreviation", "string");
            // Children is marked Ignore for SQLite, so this list is never stored in the table and
            // is rebuilt by every constructor call.
            Children = new List<Type>() { typeof(Models.UnitOfMeasureDefaultUnit), typeof(Models.UnitOfMeasureRelatedUnit) };
        }
        /// <summary>
        /// Only SplitPrice and SplitQty are doubles here. The name is still passed to the base
        /// after a local match, so the base sees every write. A null sName throws
        /// NullReferenceException at the first CompareTo.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("SplitPrice") == 0)
                SplitPrice = dbValue;
            if (sName.CompareTo("SplitQty") == 0)
                SplitQty = dbValue;
            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// The comparisons are case-sensitive, so a name such as "isactive" matches none of the
        /// four int fields and reaches only the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("PackUnit") == 0)
                PackUnit = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            if (sName.CompareTo("IsActive") == 0)
                IsActive = nValue;
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// ITimeModified is the only long field. Any value set here is replaced the next time
        /// ConvertDates runs.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// All seventeen comparisons run on every call rather than stopping at a match, and each
        /// name can match at most one branch. Setting TimeModified here does not update
        /// ITimeModified; ConvertDates has to be called for that.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("Name") == 0)
                Name = sValue;
            if (sName.CompareTo("UnitCount") == 0)
                UnitCount = sValue;
            if (sName.CompareTo("UnitCountCatalog") == 0)
                UnitCountCatalog = sValue;
            if (sName.CompareTo("UnitCountPurchage") == 0)
                UnitCountPurchage = sValue;
            if (sName.CompareTo("UnitCountShipping") == 0)
                UnitCountShipping = sValue;
            if (sName.CompareTo("UnitCountPriceList") == 0)
                UnitCountPriceList = sValue;
            if (sName.CompareTo("UOMSymbol") == 0)
                UOMSymbol = sValue;
            if (sName.CompareTo("SplitSymbol") == 0)
                SplitSymbol = sValue;
            if (sName.CompareTo("Weight") == 0)
                Weight = sValue;
            if (sName.CompareTo("WeightUnit") == 0)
                WeightUnit = sValue;
            if (sName.CompareTo("Conversion") == 0)
                Conversion = sValue;
            if (sName.CompareTo("Formula") == 0)
                Formula = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;
            if (sName.CompareTo("UnitOfMeasureType") == 0)
                UnitOfMeasureType = sValue;
            if (sName.CompareTo("BaseUnitName") == 0)
                BaseUnitName = sValue;
            if (sName.CompareTo("BaseUnitAbbreviation") == 0)
                BaseUnitAbbreviation = sValue;
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns at the first match, so only names not listed here reach the base. For example,
        /// GetStringValue("Weight") returns the Weight property without consulting GenericItem.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("Name") == 0)
                return Name;
            if (sName.CompareTo("UnitCount") == 0)
                return UnitCount;
            if (sName.CompareTo("UnitCountCatalog") == 0)
                return UnitCountCatalog;
            if (sName.CompareTo("UnitCountPurchage") == 0)
                return UnitCountPurchage;
            if (sName.CompareTo("UnitCountShipping") == 0)
                return UnitCountShipping;
            if (sName.CompareTo("UnitCountPriceList") == 0)
                return UnitCountPriceList;
            if (sName.CompareTo("UOMSymbol") == 0)
                return UOMSymbol;
            if (sName.CompareTo("SplitSymbol") == 0)
                return SplitSymbol;
            if (sName.CompareTo("Weight") == 0)
                return Weight;
            if (sName.CompareTo("WeightUnit") == 0)
                return WeightUnit;
            if (sName.CompareTo("Conversion") == 0)
                return Conversion;
            if (sName.CompareTo("Formula") == 0)
                return Formula;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            if (sName.CompareTo("UnitOfMeasureType") == 0)
                return UnitOfMeasureType;
            if (sName.CompareTo("BaseUnitName") == 0)
                return BaseUnitName;
            if (sName.CompareTo("BaseUnitAbbreviation") == 0)
                return BaseUnitAbbreviation;
            return base.GetStringValue(sName);
        }
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("SplitPrice") == 0)
                return SplitPrice;
            if (sName.CompareTo("SplitQty") == 0)
                return SplitQty;
            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// Unlike the setters, the getters return early and never call the base for a name they
        /// handle.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("PackUnit") == 0)
                return PackUnit;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("IsActive") == 0)
                return IsActive;
            return base.GetInt32Value(sName);
        }
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Overwrites ITimeModified from the TimeModified text, so it has to run after TimeModified
        /// is set. How empty or unparsable text is handled is decided inside LQDate.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Converts in the other direction, formatting the stored ticks back to text. It reads
        /// ITimeModified, not TimeModified, so it reflects the last conversion or direct set rather
        /// than the current text.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        /// <summary>
        /// Each property name is the key used by AddField and by the Set and Get overrides, so
        /// renaming a property means changing all three places.
        /// </summary>
        public string Identifier { get; set; }
        public string Name { get; set; }
        public string UnitCount { get; set; }
        public string UnitCountCatalog { get; set; }
        public string UnitCountPurchage { get; set; }
        public string UnitCountShipping { get; set; }
        public string UnitCountPriceList { get; set; }
        public int PackUnit { get; set; }
        public string UOMSymbol { get; set; }
        public double SplitPrice { get; set; }
        public double SplitQty { get; set; }
        public string SplitSymbol { get; set; }
        public string Weight { get; set; }
        public string WeightUnit { get; set; }
        public string Conversion { get; set; }
        public string Formula { get; set; }
        /// <summary>
        /// TimeModified and ITimeModified hold the same moment in two forms and are kept in step
        /// only by ConvertDates.
        /// </summary>
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public int SyncPending { get; set; }
        [Ignore]
        public List<Type> Children { get; set; }
        public string UnitOfMeasureType { get; set; }
        public string BaseUnitName { get; set; }
        public string BaseUnitAbbreviation { get; set; }
       
    }
}
