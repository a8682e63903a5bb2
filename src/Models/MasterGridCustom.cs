/*
 * Stores per-view grid column settings (name, texts, script, column type, order, flags, alignment)
 * as a GenericItem flagged as a custom-field table. The constructor gives the registered
 * properties defaults, registers sixteen fields with type strings and creates an empty Children
 * list, and the typed Set/Get overrides then route names to properties. Unlike MasterButtonCustom,
 * PropertyIsVisible here is an int, so it travels through the Int32 accessors, while the bool
 * accessors only delegate. ConvertDates and UpdatedCalc move TimeModified to and from
 * ITimeModified.
 */
using System;
using System.Collections.Generic;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class MasterGridCustom : GenericItem
    {
        public MasterGridCustom()
        {
            m_sTableName = "MasterGridCustom";
            m_sAPITableName = "MasterGridCustom";
            m_sHumanReadableName = "MasterGridCustom";
            m_sHumanReadablePluralName = "MasterGridCustom";
            m_isCustomfieldTable = true;
            // Every registered property gets a default here, so by-name reads return empty strings
            // or zeros rather than null before any value is set.
            this.ViewName = "";
            this.GridName = "";
            this.PropertyName = "";
            this.DefaultText = "";
            this.DynamicText = "";
            this.Script = "";
            this.ColumnType = "";
            // PropertyIsVisible, IsAction and IsMandatory are ints registered as "int"; the code
            // stores whatever number it is given, with no limit to 0 or 1.
            this.PropertyIsVisible = 0;
            this.OrderNumber = 0;
            this.IsAction = 0;
            this.IsMandatory = 0;
            this.SyncPending = 0;
            this.IsDeleted = 0;
            this.ITimeModified = 0;
            this.TimeModified = "";
            this.TextAlignment = 0;

            AddField("ViewName", "string");
            AddField("GridName", "string");
            AddField("PropertyName", "string");
            AddField("DefaultText", "string");
            AddField("DynamicText", "string");
            // OrderNumber is an int that is read and written through the Int32 accessors.
            AddField("OrderNumber", "int");
            AddField("Script", "string");
            AddField("ColumnType", "string");
            AddField("IsAction", "int");
            AddField("IsMandatory", "int");

            AddField("PropertyIsVisible", "int");

            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("TextAlignment", "int");

            Children = new List<Type>();


        }


        /// <summary>
        /// Checks seven int names with no else and always calls the base afterwards. For example,
        /// SetInt32Value("OrderNumber", 3) sets OrderNumber to 3 and passes the pair on, while
        /// SetInt32Value("ViewName", 3) sets nothing here.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("OrderNumber") == 0) this.OrderNumber = nValue;
            if (sName.CompareTo("IsAction") == 0) this.IsAction = nValue;
            if (sName.CompareTo("IsMandatory") == 0) this.IsMandatory = nValue;
            if (sName.CompareTo("IsDeleted") == 0) this.IsDeleted = nValue;
            if(sName.CompareTo("PropertyIsVisible") == 0) this.PropertyIsVisible = nValue;
            if (sName.CompareTo("SyncPending") == 0) this.SyncPending = nValue;
            if(sName.CompareTo("TextAlignment")==0) this.TextAlignment= nValue;

            base.SetInt32Value(sName, nValue);
        }
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0) this.ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// No bool fields exist on this class, so this method and GetBoolValue only delegate; a
        /// PropertyIsVisible value sent as a bool never reaches the int property.
        /// </summary>
        public override void SetBoolValue(string sName, bool bValue)
        {
            
            base.SetBoolValue(sName, bValue);
        }
        /// <summary>
        /// Matches eight string names; TextColor has no branch here or in GetStringValue, so it is
        /// reachable only as a property.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("ViewName") == 0) this.ViewName = sValue;
            if (sName.CompareTo("GridName") == 0) this.GridName = sValue;
            if (sName.CompareTo("PropertyName") == 0) this.PropertyName = sValue;
            if (sName.CompareTo("DefaultText") == 0) this.DefaultText = sValue;
            if (sName.CompareTo("DynamicText") == 0) this.DynamicText = sValue;
            if (sName.CompareTo("TimeModified") == 0) this.TimeModified = sValue;
            if (sName.CompareTo("ColumnType") == 0) this.ColumnType = sValue;
            if (sName.CompareTo("Script") == 0) this.Script = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ViewName") == 0) return this.ViewName;
            if (sName.CompareTo("GridName") == 0) return this.GridName;
            if (sName.CompareTo("PropertyName") == 0) return this.PropertyName;
            if (sName.CompareTo("DefaultText") == 0) return this.DefaultText;
            if (sName.CompareTo("DynamicText") == 0) return this.DynamicText;
            if (sName.CompareTo("TimeModified") == 0) return this.TimeModified;
            if (sName.CompareTo("ColumnType") == 0) return this.ColumnType;
            if (sName.CompareTo("Script") == 0) return this.Script;

            return base.GetStringValue(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0) return this.ITimeModified;
            return base.GetInt64Value(sName);
        }

        public override bool GetBoolValue(string sName)
        {

            return base.GetBoolValue(sName);
        }

        /// <summary>
        /// Returns at the first match; every int field registered in the constructor has a branch
        /// here.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0) return this.IsDeleted;
            if (sName.CompareTo("SyncPending") == 0) return this.SyncPending;
            if(sName.CompareTo("OrderNumber")==0) return this.OrderNumber;
            if (sName.CompareTo("IsAction") == 0) return this.IsAction;
            if (sName.CompareTo("IsMandatory") == 0) return this.IsMandatory;
            if (sName.CompareTo("PropertyIsVisible") == 0) return this.PropertyIsVisible;
            if(sName.CompareTo("TextAlignment")==0) return this.TextAlignment;


            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Each call recomputes ITimeModified from TimeModified, overwriting any value set earlier
        /// through SetInt64Value.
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
        public string GridName { get; set; }
        public string PropertyName { get; set; }
        public string DefaultText { get; set; }
        public string DynamicText { get; set; }
        public int OrderNumber { get; set; }
        public string ColumnType { get; set; }

        public int TextAlignment { get; set; }
        public string TextColor { get; set; }

        public int IsAction { get; set; }
        public int IsMandatory { get; set; }
        public string Script { get; set; }
        public int PropertyIsVisible { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// Children and IsPut are excluded from the SQLite mapping; Children starts as an empty
        /// list and IsPut is always true.
        /// </summary>
        [SQLite.Ignore]
        public List<Type> Children { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }

    }
}
