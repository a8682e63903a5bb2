/*
 * Defines a record pairing a SalesRepId with an InventorySiteId, with deletion, activity and time
 * columns, plus a plain SalesRepInventorySiteMapServer shape. The constructor registers seven
 * fields by name and type string. The typed Set overrides assign the matching property and then
 * always call the base, while the Get overrides return the first match or defer to the base. Only
 * ITimeModified is derived, by ConvertDates, from the TimeModified string.
 */
using Newtonsoft.Json;
using BelraTro.Helpers;
using System;
using SQLite;

namespace BelraTro.Models
{
    /// <summary>
    /// No double accessors are overridden, so double reads and writes are handled entirely by the
    /// base.
    /// </summary>
    public class SalesRepInventorySiteMap : GenericItem
    {
        public SalesRepInventorySiteMap()
        {
            m_sTableName = "SalesRepInventorySiteMap";
            m_sAPITableName = "SalesRepInventorySiteMap";
            m_sHumanReadableName = "SalesRepInventorySiteMap";
            m_sHumanReadablePluralName = "SalesRepInventorySiteMaps";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            SalesRepId = "";
            InventorySiteId = "";
            IsDeleted = 0;
            TimeCreated = "";
            TimeModified = "";
            ITimeModified = 0;
            IsActive = 0;
            // Registered names must match the strings tested in the overrides below; TimeCreated
            // is stored only as text, with no tick twin.
            AddField("SalesRepId", "string");
            AddField("InventorySiteId", "string");
            AddField("IsDeleted", "int");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsActive", "int");
        }
        /// <summary>
        /// Only IsDeleted and IsActive are local ints; each matched value also reaches the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// Writing ITimeModified here leaves TimeModified as it was, and a later ConvertDates
        /// replaces this value with one parsed from the string.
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
        /// TimeModified text set here is not reflected in ITimeModified until ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("SalesRepId") == 0)
            {
                SalesRepId = sValue;
            }
            if (sName.CompareTo("InventorySiteId") == 0)
            {
                InventorySiteId = sValue;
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


        /// <summary>
        /// Returns at the first match; other names fall through to base.GetStringValue.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("SalesRepId") == 0)
            {
                return SalesRepId;
            }
            if (sName.CompareTo("InventorySiteId") == 0)
            {
                return InventorySiteId;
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
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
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
        /// Parses TimeModified into ITimeModified via LQDate and leaves TimeCreated as text.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);

        }


        /// <summary>
        /// Reads ITimeModified, so the output follows the last ConvertDates or SetInt64Value, not
        /// later edits to the TimeModified string.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }


        public string SalesRepId { get; set; }
        public string InventorySiteId { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public string TimeCreated { get; set; }
        public int IsActive { get; set; }
        public int IsDeleted { get; set; }


    }

    /// <summary>
    /// A flat counterpart with an ID and with no IsActive or tick field; it has no base class or
    /// accessors.
    /// </summary>
    public class SalesRepInventorySiteMapServer
    {
        public SalesRepInventorySiteMapServer()
        {
            ID = "";
            SalesRepId = "";
            InventorySiteId = "";
            TimeCreated = "";
            TimeModified = "";
            IsDeleted = 0;
        }
        public string ID { get; set; }
        public string SalesRepId { get; set; }
        public string InventorySiteId { get; set; }
        public int IsDeleted { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }

    }
}
