/*
 * Defines the local Allocation record and its server-side counterpart. The record carries
 * customer, site, rep and item identifiers, an allocated and a sold quantity, and a start date,
 * end date and modification time. Generic code reaches these values by name through typed accessor
 * overrides. Each override handles its own names and passes everything else to GenericItem.
 * ConvertDates turns the three date strings into long tick columns, and UpdatedCalc turns the
 * modification ticks back into text, so the two methods must be kept in step when dates change.
 */
using System;
using System.Collections.Generic;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class Allocation : GenericItem
    {
        /// <summary>
        /// The constructor first sets the table and display names, then gives every stored value a
        /// default, and finally passes each column name with a type string to AddField.
        /// </summary>
        public Allocation()
        {
            m_sTableName = "Allocation";
            m_sAPITableName = "Allocation";
            m_sHumanReadableName = "Allocation";
            m_sHumanReadablePluralName = "Allocations";
            // The sync table name is copied from the API name, so all three table-level names
            // resolve to "Allocation".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            // Strings start as empty rather than null, so the string getter returns "" for a
            // record that has never been loaded.
            CustomerId = string.Empty;
            InventorySiteId = string.Empty;
            SalesRepId = string.Empty;
            ItemId = string.Empty;
            AllocatedQty = 0;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            StartDate = string.Empty;
            EndDate = string.Empty;
            ITimeModified = 0;
            SoldQty = 0;
            IsDeleted = 0;
            SyncPending = 0;
            // Each type string matches the accessor family that serves the name: "string" names go
            // through Get/SetStringValue, "double" through Get/SetDoubleValue, "int" through the
            // Int32 pair and "long" through the Int64 pair.
            AddField("CustomerId", "string");
            AddField("InventorySiteId", "string");
            AddField("SalesRepId", "string");
            AddField("ItemId", "string");
            AddField("AllocatedQty", "double");
            AddField("Identifier", "string");
            AddField("TimeModified", "string");
            AddField("TimeModified", "string");
            AddField("EndDate", "string");
            AddField("StartDate", "string");
            // lStartDate and lEndDate are registered here but not assigned above, so they keep the
            // long default of 0 until ConvertDates or SetInt64Value runs.
            AddField("lStartDate", "long");
            AddField("lEndDate", "long");
            AddField("ITimeModified", "long");
            AddField("ITimeModified", "long");
            AddField("SoldQty", "double");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            Children = new List<Type>();
        }

        /// <summary>
        /// The name checks are separate ifs with no else, and the base call runs after them. A
        /// matching name updates the local property and GenericItem still receives the same value.
        /// A null name throws at the first CompareTo.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("AllocatedQty") == 0)
            {
                AllocatedQty = dbValue;
            }
            if (sName.CompareTo("SoldQty") == 0)
            {
                SoldQty = dbValue;
            }
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Handles IsDeleted and SyncPending, then always forwards to the base setter in the same
        /// way as the double setter.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Covers the three tick columns that ConvertDates also fills, so a loaded tick value can
        /// later be overwritten by a fresh conversion.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            if (sName.CompareTo("lStartDate") == 0)
            {
                lStartDate = lValue;
            }
            if (sName.CompareTo("lEndDate") == 0)
            {
                lEndDate = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Only the eight listed names are stored locally, and any other name reaches only the base
        /// implementation.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }
            if (sName.CompareTo("InventorySiteId") == 0)
            {
                InventorySiteId = sValue;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                SalesRepId = sValue;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                ItemId = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("StartDate") == 0)
            {
                StartDate = sValue;
            }
            if (sName.CompareTo("EndDate") == 0)
            {
                EndDate = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// The getter returns on the first matching name. A name not listed here is answered by
        /// GenericItem, so a column handled only by the base still reads correctly.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }
            if (sName.CompareTo("InventorySiteId") == 0)
            {
                return InventorySiteId;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                return SalesRepId;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                return ItemId;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("StartDate") == 0)
            {
                return StartDate;
            }
            if (sName.CompareTo("EndDate") == 0)
            {
                return EndDate;
            }
            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("AllocatedQty") == 0)
            {
                return AllocatedQty;
            }
            if (sName.CompareTo("SoldQty") == 0)
            {
                return SoldQty;
            }
            return base.GetDoubleValue(sName);
        }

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
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Returns the tick columns. They hold 0 until they are set by ConvertDates or
        /// SetInt64Value.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            if (sName.CompareTo("lStartDate") == 0)
            {
                return lStartDate;
            }
            if (sName.CompareTo("lEndDate") == 0)
            {
                return lEndDate;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Rebuilds all three tick columns from their strings through LQDate. Run it after
        /// TimeModified, StartDate or EndDate change, or the long columns keep the ticks of the
        /// earlier text.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            lStartDate = LQDate.GetInt64TicksFromDateTime(StartDate);
            lEndDate = LQDate.GetInt64TicksFromDateTime(EndDate);
        }

        /// <summary>
        /// Reads ITimeModified rather than the TimeModified string, so the result only reflects the
        /// string after ConvertDates has run.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string CustomerId { get; set; }
        public string InventorySiteId { get; set; }
        public string SalesRepId { get; set; }
        public string ItemId { get; set; }
        public double AllocatedQty { get; set; }
        public double SoldQty { get; set; }
        public string StartDate { get; set; }
        public long lStartDate { get; set; }
        public string EndDate { get; set; }
        public long lEndDate { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// The SQLite [Ignore] attribute keeps this list out of the table mapping, so it is never
        /// stored as a column.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }
        /// <summary>
        /// IsPut returns true for every instance and, being ignored, is never persisted.
        /// </summary>
        [Ignore]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }
    }
    /// <summary>
    /// Server-side shape of an allocation. It has the same business fields plus a string ID, with
    /// no tick columns, Children or IsPut. It has no constructor, so its strings start null rather
    /// than empty.
    /// </summary>
    public class AllocationServer
    {
        public string ID { get; set; }
        public string CustomerId { get; set; }
        public string InventorySiteId { get; set; }
        public string SalesRepId { get; set; }
        public string ItemId { get; set; }
        public double AllocatedQty { get; set; }
        public double SoldQty { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
    }
}
