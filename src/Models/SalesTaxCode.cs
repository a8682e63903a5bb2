/*
 * Defines a sales tax code record with a name, identifier, description and an integer taxable
 * flag, built on the GenericItem pattern. The constructor sets the table names and registers nine
 * fields. The typed Set overrides assign a matching property and then always call the base, while
 * the Get overrides return the first match or defer to the base. ConvertDates turns the
 * TimeModified string into the ITimeModified tick value, which UpdatedCalc formats back into text.
 */
using Newtonsoft.Json;
using BelraTro.Helpers;
using System;
using System.ComponentModel;
using SQLite;

namespace BelraTro.Models
{
    /// <summary>
    /// Declares no Children or IsPut and overrides no double accessors, so double values are
    /// handled only by the base.
    /// </summary>
    public class SalesTaxCode : GenericItem
    {
        public SalesTaxCode()
        {
            m_sTableName = "SalesTaxCode";
            m_sAPITableName = "SalesTaxCode";
            m_sHumanReadableName = "Sales Tax Code";
            m_sHumanReadablePluralName = "Sales Tax Code";
            // The sync table name follows the API name.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            Name = "";
            Identifier = "";
            Description = "";
            IsTaxable = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            IsActive = 0;
            SyncPending = 0;
            // The type strings decide routing: IsTaxable is registered as "int", so it is a
            // numeric flag read through GetInt32Value rather than a bool.
            AddField("Name", "string");
            AddField("Identifier", "string");
            AddField("Description", "string");
            AddField("IsTaxable", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            AddField("SyncPending", "int");
        }
        /// <summary>
        /// The checks are independent ifs; SetInt32Value("IsTaxable", 1), for example, sets
        /// IsTaxable to 1 and still calls base.SetInt32Value with the same pair.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsTaxable") == 0)
            {
                IsTaxable = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// Writing ITimeModified directly leaves TimeModified unchanged, and a later ConvertDates
        /// overwrites it from the string.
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
        /// Setting TimeModified here leaves ITimeModified unchanged until ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }
            if (sName.CompareTo("Description") == 0)
            {
                Description = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            base.SetStringValue(sName, sValue);
        }


        /// <summary>
        /// Returns at the first match, and other names go to the base; a null sName throws
        /// NullReferenceException at the first CompareTo.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }
            if (sName.CompareTo("Description") == 0)
            {
                return Description;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            return base.GetStringValue(sName);
        }
        /// <summary>
        /// ITimeModified is the only local long; other names go to the base.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            return base.GetInt64Value(sName);
        }
        /// <summary>
        /// Same first-match order for the four int columns, with the base as fallback.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsTaxable") == 0)
            {
                return IsTaxable;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }

            return base.GetInt32Value(sName);
        }



        /// <summary>
        /// Derives ITimeModified from TimeModified via LQDate, so call it after TimeModified is
        /// loaded.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Formats the tick value, not the TimeModified string.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string Name { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }
        public int IsTaxable { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        public int IsActive { get; set; }

    }
}
