/*
 * Defines a SQLite-mapped model for custom menu entries and a plain class that carries the same
 * values. The model registers each column with AddField in its constructor. Typed getters and
 * setters then reach each column by name. Every setter assigns the matching property and also
 * forwards to the base class. Every getter returns the property on a match or falls back to the
 * base. ConvertDates derives the ITimeModified tick count from the TimeModified string, and
 * UpdatedCalc formats those ticks back into a string.
 */
using System;
using SQLite;
using System.Collections.Generic;
using BelraTro.Models;
using System.Text.Json;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class MasterMenuCustom : GenericItem
    {
        public MasterMenuCustom()
        {
            m_sTableName = "MasterMenuCustom";
            m_sAPITableName = "MasterMenuCustom";
            m_sHumanReadableName = "MasterMenuCustom";
            m_sHumanReadablePluralName = "MasterMenuCustom";

            m_isCustomfieldTable = true;

            // Each type string here matches the accessor pair that handles the column below. "int"
            // columns go through SetInt32Value/GetInt32Value, "long" through the Int64 pair,
            // "bool" through the Bool pair, and "string" through the String pair.
            AddField("ViewName", "string");
            AddField("IsViewVisible", "bool");
            AddField("ViewText", "string");
            AddField("MenuIcon", "string");
            AddField("AppType", "string");
            AddField("MenuOrder", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("IsDefault", "int");
            AddField("SyncPending", "int");

            // An empty list, so no child types are registered for this table.
            Children = new List<Type>();
        }

        public string ViewName { get; set; }
        public bool IsViewVisible { get; set; }
        public string ViewText { get; set; }
        public string MenuIcon { get; set; }
        public string AppType { get; set; }
        public int MenuOrder { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsDefault { get; set; }
        public int SyncPending { get; set; }

        /// <summary>
        /// The sqlite-net Ignore attribute keeps this property and IsPut out of the table's
        /// columns.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }

        [Ignore]
        public bool IsPut { get { return true; } }

        /// <summary>
        /// Names are matched with CompareTo(...) == 0, so the case must match, and a null name
        /// throws on the first comparison. None of the checks stops early, and the base setter is
        /// called even after a match. A name such as "Foo" matches nothing here and only reaches
        /// the base.
        /// </summary>
        public override void SetInt32Value(string sName, Int32 nValue)
        {
            if (sName.CompareTo("MenuOrder") == 0)
                this.MenuOrder = nValue;

            if (sName.CompareTo("IsDeleted") == 0)
                this.IsDeleted = nValue;

            if (sName.CompareTo("IsDefault") == 0)
                this.IsDefault = nValue;

            if (sName.CompareTo("SyncPending") == 0)
                this.SyncPending = nValue;

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// ITimeModified is the only long column. Setting it does not update the TimeModified
        /// string.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                this.ITimeModified = lValue;

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("ViewName") == 0)
                this.ViewName = sValue;

            if (sName.CompareTo("TimeModified") == 0)
                this.TimeModified = sValue;

            if (sName.CompareTo("ViewText") == 0)
                this.ViewText = sValue;

            if (sName.CompareTo("MenuIcon") == 0)
                this.MenuIcon = sValue;

            if (sName.CompareTo("AppType") == 0)
                this.AppType = sValue;

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns at the first match. Names of non-string columns, such as "MenuOrder", are not
        /// handled here and go to the base getter.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ViewName") == 0)
                return this.ViewName;

            if (sName.CompareTo("ViewText") == 0)
                return this.ViewText;

            if (sName.CompareTo("MenuIcon") == 0)
                return this.MenuIcon;

            if (sName.CompareTo("AppType") == 0)
                return this.AppType;

            if (sName.CompareTo("TimeModified") == 0)
                return this.TimeModified;

            return base.GetStringValue(sName);

        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return this.ITimeModified;

            else
                return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Covers the four "int" columns. IsViewVisible is a bool and is read through GetBoolValue
        /// instead.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("MenuOrder") == 0)
                return this.MenuOrder;

            if (sName.CompareTo("IsDeleted") == 0)
                return this.IsDeleted;

            if (sName.CompareTo("IsDefault") == 0)
                return this.IsDefault;

            if (sName.CompareTo("SyncPending") == 0)
                return this.SyncPending;

            return base.GetInt32Value(sName);
        }

        public override void SetBoolValue(string sName, bool bValue)
        {
            if (sName.CompareTo("IsViewVisible") == 0)
                this.IsViewVisible = bValue;

            base.SetBoolValue(sName, bValue);
        }

        public override bool GetBoolValue(string sName)
        {
            if (sName.CompareTo("IsViewVisible") == 0)
                return this.IsViewVisible;

            return base.GetBoolValue(sName);

        }

        /// <summary>
        /// Overwrites ITimeModified from the TimeModified string. After TimeModified is set, call
        /// this method before reading or storing ITimeModified, or the two values can disagree.
        /// </summary>
        public override void ConvertDates()
        {
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Built from ITimeModified, not from the TimeModified property. It reflects the ticks only
        /// as of the last ConvertDates call or the last direct Int64 set.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
    }

    /// <summary>
    /// Holds the model's values plus an ID. It has no ITimeModified or SyncPending, so its
    /// TimeModified string is the only time value it carries.
    /// </summary>
    public class MasterCustomServer
    {
        public string ID { get; set; }
        public string ViewName { get; set; }
        public bool IsViewVisible { get; set; }
        public string ViewText { get; set; }
        public string AppType { get; set; }
        public string MenuIcon { get; set; }
        public int MenuOrder { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsDefault { get; set; }

        /// <summary>
        /// Strings start empty rather than null, so reading a field that was never set does not
        /// yield null.
        /// </summary>
        public MasterCustomServer()
        {
            ID = string.Empty;
            ViewName = string.Empty;
            IsViewVisible = false;
            ViewText = string.Empty;
            AppType = string.Empty;
            MenuIcon = string.Empty;
            MenuOrder = 0;
            TimeModified = string.Empty;
            IsDeleted = 0;
            IsDefault = 0;
        }
    }
}
