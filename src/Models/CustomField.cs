/*
 * Describes a custom-field record as a GenericItem whose columns can be reached either through
 * typed properties or by name, using the string, int and long Set/Get overrides. The constructor
 * names the tables, sets every stored property to a non-null default, registers each column with a
 * type tag, and lists CustomerPriceList and CustomerShippingAddress as child types. Setters copy a
 * matching value into its property and then always pass the same name and value to the base class.
 * Getters return the property on a match and otherwise defer to the base.
 */
using System;
using System.Collections.Generic;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class CustomField : GenericItem
    {
        public CustomField()
        {
            m_sTableName = "CustomField";
            m_sAPITableName = "CustomField";
            m_sHumanReadableName = "CustomField";
            m_sHumanReadablePluralName = "CustomFields";
            // The sync table name is copied from the API name, so all three table names end up as
            // "CustomField".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            OwnerID = string.Empty;
            DataExtName = string.Empty;
            DataExtNameOld = string.Empty;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            ITimeModified = 0;
            TimeCreated = string.Empty;
            ITimeCreated = 0;
            IsDeleted = 0;
            SyncPending = 0;

            // Each type tag matches the override that handles the name: the six "string" names go
            // through SetStringValue/GetStringValue, and the "long" and "int" names go through the
            // Int64 and Int32 pairs. A new column needs both a registration and a branch in the
            // matching pair.
            AddField("OwnerID", "string");
            AddField("DataExtName", "string");
            AddField("DataExtNameOld", "string");
            AddField("Identifier", "string");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            // ITimeCreated is registered and stored, and the Int64 overrides here handle it by
            // name.
            AddField("ITimeCreated", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");

            // Children names the types treated as dependents of this record. It is marked
            // SQLite.Ignore below, so it is never stored.
            Children = new System.Collections.Generic.List<Type>
                {
                typeof(CustomerPriceList),
                typeof(CustomerShippingAddress)
        };
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// The checks are separate ifs rather than else-ifs, and the base call always runs. So
        /// ("IsDeleted", 1) sets IsDeleted to 1 and the base also receives ("IsDeleted", 1). A null
        /// sName throws from CompareTo before anything is set.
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
        /// ITimeModified and ITimeCreated are matched here. Any other long field name goes straight to the base
        /// class.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            if (sName.CompareTo("ITimeCreated") == 0)
            {
                ITimeCreated = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// For example, SetStringValue("OwnerID", "A7") tests all six names, assigns OwnerID on the
        /// second check, and still calls the base with the same pair. An unknown name changes no
        /// property here.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }

            if (sName.CompareTo("OwnerID") == 0)
            {
                OwnerID = sValue;
            }

            if (sName.CompareTo("DataExtName") == 0)
            {
                DataExtName = sValue;
            }

            if (sName.CompareTo("DataExtNameOld") == 0)
            {
                DataExtNameOld = sValue;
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
        /// Returns on the first match. Any name not listed, including the int and long columns, is
        /// answered by the base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }

            if (sName.CompareTo("OwnerID") == 0)
            {
                return OwnerID;
            }

            if (sName.CompareTo("DataExtName") == 0)
            {
                return DataExtName;
            }

            if (sName.CompareTo("DataExtNameOld") == 0)
            {
                return DataExtNameOld;
            }

            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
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

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            if (sName.CompareTo("ITimeCreated") == 0)
            {
                return ITimeCreated;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Only ITimeModified is recomputed here. ITimeCreated keeps whatever was last set through
        /// SetInt64Value or the property.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Converts the ITimeModified ticks back to text via LQDate. The result follows the ticks
        /// rather than the TimeModified string.
        /// </summary>
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string Identifier { get; set; }

        public string OwnerID { get; set; }

        public string DataExtName { get; set; }

        public string DataExtNameOld { get; set; }

        public string TimeModified { get; set; }

        public long ITimeModified { get; set; }

        public string TimeCreated { get; set; }

        public long ITimeCreated { get; set; }

        public int SyncPending { get; set; }

        public int IsDeleted { get; set; }

        [SQLite.Ignore]
        public bool IsPut => true;

        [SQLite.Ignore]
        public List<Type> Children { get; set; }
    }
}
