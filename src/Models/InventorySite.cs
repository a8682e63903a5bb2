/*
 * Inventory site record stored through sqlite-net: each property is a column, and the ID primary
 * key comes from GenericItem. The constructor names the table, gives every column a non-null
 * default and registers each column with a type tag, so generic code can reach it through the
 * name-keyed getters and setters. ConvertDates and UpdatedCalc convert between the TimeModified
 * string and its ITimeModified tick count through LQDate.
 */
using SQLite;
using System.Collections.Generic;

#nullable enable
namespace BelraTro.Models
{
public class InventorySite : GenericItem {

        public string Identifier { get; set; }
        public string Name { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        public int IsDefaultSite { get; set; }
        public int IsActive { get; set; }

        /// <summary>
        /// [Ignore] keeps this list out of the table. The constructor starts it empty.
        /// </summary>
        [Ignore]
        public List<System.Type> Children { get; set; }

        public InventorySite()
        {
            m_sTableName = "InventorySite";
            m_sAPITableName = "InventorySite";
            m_sHumanReadableName = "Inventory Site";
            m_sHumanReadablePluralName = "Inventory Sites";

            // The sync table name is copied from the API name, so all three names here are
            // "InventorySite".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // With these defaults a new site stores empty strings and zeros instead of NULLs.
            Identifier = "";
            Name = "";
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;
            IsDefaultSite = 0;
            IsActive = 0;



            // Each tag matches the getter that serves the name. "string" names are served by
            // GetStringValue, "long" by GetInt64Value and "int" by GetInt32Value.
            AddField("Identifier", "string");
            AddField("Name", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("IsDefaultSite", "int");
            AddField("IsActive", "int");
            Children = new List<System.Type>();

        }

        /// <summary>
        /// Always true, and left out of the table by [Ignore].
        /// </summary>
        [Ignore]
        public bool IsPut => true;

        /// <summary>
        /// The site has no double columns, so this only passes the call to the base, which ignores
        /// it.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
           base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Each name is tested on its own, without else, and the base call runs afterwards in every
        /// case. A name that matches nothing is ignored.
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
            if (sName.CompareTo("IsDefaultSite") == 0)
            {
                IsDefaultSite = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Chains to GenericItem, which handles "ID". So SetStringValue("ID", x) sets the key, and
        /// any other unknown name is dropped.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns the first matching property. "ID" falls through to GenericItem, and an unknown
        /// name ends at the base, which returns "".
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }

            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Always 0 through the base, since no double column exists.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// An unknown name returns 0, the same value as a stored zero, so the result alone does not
        /// show whether the name was known.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsDefaultSite") == 0)
            {
                return IsDefaultSite;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }

            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Only "ITimeModified" is known. Any other name returns 0 from the base.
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
        /// Overwrites ITimeModified with the ticks LQDate derives from the TimeModified string.
        /// Running it after TimeModified changes keeps the two columns in step.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
        
        /// <summary>
        /// Converts the other way, turning ITimeModified back into a string through LQDate without
        /// changing any field.
        /// </summary>
        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
}
}
