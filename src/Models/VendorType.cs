/*
 * Holds a vendor-type record as a GenericItem subclass, with parent, full-name and sublevel
 * fields. The constructor sets the table names, defaults each field and registers it through
 * AddField, and the typed Get and Set overrides map those names to properties by string
 * comparison, forwarding every other name to the base. ConvertDates turns the TimeModified string
 * into the long ITimeModified, and UpdatedCalc turns that long back into a string through LQDate.
 */
using BelraTro.Helpers;
using System;

namespace BelraTro.Models
{
    public class VendorType : GenericItem
    {
        public VendorType()
        {
            m_sTableName = "VendorType";
            m_sAPITableName = "VendorType";
            m_sHumanReadableName = "VendorType";
            m_sHumanReadablePluralName = "VendorTypes";

            // Taken from the API name, so it must come after that assignment.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            FullName = "";
            ParentId = "";
            Parent = "";
            Sublevel = 0;
            IsActive = 0;
            IsDeleted = 0;
            TimeCreated = "";
            TimeModified = "";
            Name = "";
            SyncPending = 0;
            ITimeModified = 0;

            // Registration order differs from property order, but each name must still match a
            // case of the same type in the overrides below.
            AddField("FullName", "string");
            AddField("ParentId", "string");
            AddField("Parent", "string");
            AddField("Sublevel", "int");
            AddField("IsActive", "int");
            AddField("IsDeleted", "int");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("Name", "string");
            AddField("SyncPending", "int");
            AddField("ITimeModified", "long");
        }

        /// <summary>
        /// Every check runs, at most one matches, and the base always receives the pair as well.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("IsActive") == 0)
                IsActive = nValue;
            if (sName.CompareTo("Sublevel") == 0)
                Sublevel = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;

            base.SetInt32Value(sName, nValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("FullName") == 0)
                FullName = sValue;
            if (sName.CompareTo("ParentId") == 0)
                ParentId = sValue;
            if (sName.CompareTo("Parent") == 0)
                Parent = sValue;
            if (sName.CompareTo("TimeCreated") == 0)
                TimeCreated = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;
            if (sName.CompareTo("Name") == 0)
                Name = sValue;
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Catches only ITimeModified; every name is still passed on to the base class.
        /// </summary>
        public override void SetInt64Value(string sName, Int64 lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("Sublevel") == 0)
                return Sublevel;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("IsActive") == 0)
                return IsActive;
            return base.GetInt32Value(sName);
        }

        public override Int64 GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Overwrites ITimeModified from the string form, replacing any value set through
        /// SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Builds its string from the stored ticks, so the result follows ITimeModified rather than
        /// TimeModified; if ConvertDates has not run and no long value was set, it converts the
        /// default 0.
        /// </summary>
        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        /// <summary>
        /// Returns on the first match; unmatched names resolve in the base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("FullName") == 0)
                return FullName;
            if (sName.CompareTo("ParentId") == 0)
                return ParentId;
            if (sName.CompareTo("Parent") == 0)
                return Parent;
            if (sName.CompareTo("TimeCreated") == 0)
                return TimeCreated;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            if (sName.CompareTo("Name") == 0)
                return Name;

            return base.GetStringValue(sName);
        }
        public string FullName { get; set; }

        public string ParentId { get; set; }

        public string Parent { get; set; }

        /// <summary>
        /// Int depth value defaulting to 0; no code here derives it from ParentId or Parent.
        /// </summary>
        public int Sublevel { get; set; }

        public int IsActive { get; set; }

        public int IsDeleted { get; set; }

        public string Name { get; set; }

        public string TimeCreated { get; set; }

        public string TimeModified { get; set; }

        public int SyncPending { get; set; }

        public long ITimeModified { get; set; }
    }
}
