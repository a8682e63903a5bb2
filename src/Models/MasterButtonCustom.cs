/*
 * Holds per-view text and visibility settings for a named property as a GenericItem marked as a
 * custom-field table. The constructor registers nine fields with type strings and creates an empty
 * Children list, and the typed Set/Get overrides route names to properties. PropertyIsVisible is a
 * bool, so it alone goes through SetBoolValue and GetBoolValue. ConvertDates and UpdatedCalc
 * convert TimeModified to and from ITimeModified.
 */
using System;
using System.Collections.Generic;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class MasterButtonCustom : GenericItem
    {
        /// <summary>
        /// No property defaults are set, so the strings start null and the numbers zero or false
        /// until they are assigned by name.
        /// </summary>
        public MasterButtonCustom()
        {
            m_sTableName = "MasterButtonCustom";
            m_sAPITableName = "MasterButtonCustom";
            m_sHumanReadableName = "MasterButtonCustom";
            m_sHumanReadablePluralName = "MasterButtonCustom";
            m_isCustomfieldTable = true;
            AddField("ViewName", "string");
            // PropetyName is registered and matched under exactly this spelling, so callers must
            // use the same spelling when reading or writing it.
            AddField("PropetyName", "string");
            AddField("DefaultText", "string");
            AddField("DynamicText", "string");
            AddField("PropertyIsVisible", "bool");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            Children = new List<Type>();


        }


        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0) this.IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0) this.SyncPending = nValue;
            base.SetInt32Value(sName, nValue);
        }
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0) this.ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Only PropertyIsVisible is handled as a bool; any other name goes only to the base, and
        /// the base is called after the check either way.
        /// </summary>
        public override void SetBoolValue(string sName, bool bValue)
        {
            if (sName.CompareTo("PropertyIsVisible") == 0) this.PropertyIsVisible = bValue;
            
            

            base.SetBoolValue(sName, bValue);
        }
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("ViewName") == 0) this.ViewName = sValue;
            if (sName.CompareTo("PropetyName") == 0) this.PropetyName = sValue;
            if (sName.CompareTo("DefaultText") == 0) this.DefaultText = sValue;
            if (sName.CompareTo("DynamicText") == 0) this.DynamicText = sValue;
            if (sName.CompareTo("TimeModified") == 0) this.TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ViewName") == 0) return this.ViewName;
            if (sName.CompareTo("PropetyName") == 0) return this.PropetyName;
            if (sName.CompareTo("DefaultText") == 0) return this.DefaultText;
            if (sName.CompareTo("DynamicText") == 0) return this.DynamicText;
            if (sName.CompareTo("TimeModified") == 0) return this.TimeModified;

            return base.GetStringValue(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0) return this.ITimeModified;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Returns the stored flag for PropertyIsVisible and defers every other name to the base.
        /// </summary>
        public override bool GetBoolValue(string sName)
        {
            if (sName.CompareTo("PropertyIsVisible") == 0) return this.PropertyIsVisible;
            return base.GetBoolValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0) return this.IsDeleted;
            if (sName.CompareTo("SyncPending") == 0) return this.SyncPending;


            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Overwrites ITimeModified from the current TimeModified text through LQDate.
        /// </summary>
        public override void ConvertDates()
        {
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
        }
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        public string ViewName { get; set; }
        public string PropetyName { get; set; }
        public string DefaultText { get; set; }
        public string DynamicText { get; set; }
        public bool PropertyIsVisible { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// Children and IsPut are left out of the SQLite mapping; Children starts as an empty list
        /// and IsPut is always true.
        /// </summary>
        [SQLite.Ignore]
        public List<Type> Children { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }

    }
}
