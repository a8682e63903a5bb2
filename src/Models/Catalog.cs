/*
 * Defines the local Catalog record and its server counterpart. A catalog has a name, an
 * identifier, customer and territory ids, Status, IsDefault, IsDeleted and SyncPending ints, and a
 * modification time kept both as text and as ticks. Typed accessor overrides expose these by name
 * and forward other names to GenericItem. ConvertDates fills the tick column from the text, and
 * UpdatedCalc formats it back.
 */
using System;
using System.Collections.Generic;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class Catalog : GenericItem   
    {
        /// <summary>
        /// Sets table-level names, defaults every column and registers each one with AddField under
        /// the type string of the accessor family that serves it.
        /// </summary>
        public Catalog()
        {
            m_sTableName = "Catalog";
            m_sAPITableName = "Catalog";
            m_sHumanReadableName = "Catalog";
            m_sHumanReadablePluralName = "Catalogs";
            m_isCustomfieldTable = false;
            // The sync table name copies the API name, so it resolves to "Catalog".
            m_sRadiusSyncTableName = m_sAPITableName;
            Name = string.Empty;
            Identifier = string.Empty;
            CustomerId = string.Empty;
            TerritoryId = string.Empty;
            Status = 0;
            SyncPending = 0;
            TimeModified = string.Empty;
            ITimeModified = 0;
            IsDefault = 0;
            IsDeleted = 0;
            AddField("Name", "string");
            AddField("Identifier", "string");
            AddField("CustomerId", "string");
            AddField("TerritoryId", "string");
            AddField("Status", "int");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDefault", "int");
            AddField("IsDeleted", "int");
            // Unlike the other records here, Children is filled with three types, CatalogField,
            // CatalogPackage and CatalogPrice, which GenericItem code can read from this list.
            Children = new List<Type> { typeof(CatalogField), typeof(CatalogPackage), typeof(CatalogPrice) };
        }
        /// <summary>
        /// Four flag names are matched independently, and the base setter is called afterwards for
        /// every name, so GenericItem also receives values handled here.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("Status") == 0)
            {
                Status = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsDefault") == 0)
            {
                IsDefault = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// ITimeModified is the only long column, and it can also be overwritten by ConvertDates.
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
        /// Stores the five string columns locally and passes everything, matched or not, to the
        /// base setter.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }
            if (sName.CompareTo("TerritoryId") == 0)
            {
                TerritoryId = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns on the first matching name. Names such as Status are not strings, so asking for
        /// them here falls through to the base getter.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }
            if (sName.CompareTo("TerritoryId") == 0)
            {
                return TerritoryId;
            }
            return base.GetStringValue(sName);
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
        /// Serves all four int flags. A null name throws at the first CompareTo.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("Status") == 0)
            {
                return Status;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsDefault") == 0)
            {
                return IsDefault;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Only TimeModified is converted, because it is this record's only date string. Run it
        /// after TimeModified changes so ITimeModified matches.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Formats the tick value, so the text reflects TimeModified only after ConvertDates has
        /// run.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string Name { get; set; }
        public string Identifier { get; set; }
        public string CustomerId { get; set; }
        public string TerritoryId { get; set; }
        public int Status { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDefault { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// The SQLite [Ignore] attribute keeps the child type list and IsPut out of the Catalog
        /// table.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }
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
    /// Server-side catalog shape with a string ID. It has no SyncPending, tick column or Children.
    /// </summary>
    public class CatalogServer
    {
        public String ID { get; set; }
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string CustomerId { get; set; }
        public string TerritoryId { get; set; }
        public int Status { get; set; }
        public string TimeModified { get; set; }
        public int IsDefault { get; set; }
        public int IsDeleted { get; set; }

        /// <summary>
        /// Strings start as "" and Status and IsDeleted as 0. IsDefault is not assigned but still
        /// starts at the int default of 0.
        /// </summary>
        public CatalogServer()
        {
            ID = string.Empty;
            Name = string.Empty;
            Identifier = string.Empty;
            CustomerId = string.Empty;
            TerritoryId = string.Empty;
            Status = 0;
            TimeModified = string.Empty;
            IsDeleted = 0;
        }
    }
}
