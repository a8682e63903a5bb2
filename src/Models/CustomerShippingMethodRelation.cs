/*
 * Stores a row linking a CustomerId with a DriverId and a RouteSequence as a GenericItem whose
 * eight columns can be read and written by name. The constructor defaults every stored property
 * and registers each column with a type tag, and the string, int and long overrides each cover the
 * names registered with their tag. Setters assign a matching property and always forward the same
 * pair to the base class, while getters return on a match and otherwise delegate. The row has only
 * a modified time, so ConvertDates and UpdatedCalc handle ITimeModified alone.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class CustomerShippingMethodRelation : GenericItem
    {
        public CustomerShippingMethodRelation()
        {
            m_sTableName = "CustomerShippingMethodRelation";
            m_sAPITableName = "CustomerShippingMethodRelation";
            m_sHumanReadableName = "Customer ShippingMethod Relation";
            m_sHumanReadablePluralName = "Customer ShippingMethod Relations";
            // The sync name copies the API name, so both are "CustomerShippingMethodRelation".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            DriverId = "";
            CustomerId = "";
            RouteSequence = 0;
            Identifier = "";
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;

            AddField("DriverId", "string");
            AddField("CustomerId", "string");
            AddField("RouteSequence", "int");
            AddField("Identifier", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Three int columns are checked with independent ifs, and the base is then always called.
        /// So ("RouteSequence", 4) sets RouteSequence to 4 and the base also receives
        /// ("RouteSequence", 4).
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("RouteSequence") == 0)
            {
                RouteSequence = nValue;
            }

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
        /// ITimeModified is the only long column here. Any other name, ITimeCreated included,
        /// changes nothing on this class and only reaches the base.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("DriverId") == 0)
            {
                DriverId = sValue;
            }

            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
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

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("DriverId") == 0)
            {
                return DriverId;
            }

            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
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

        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// RouteSequence, IsDeleted and SyncPending are served from properties, and other names go
        /// to the base class.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("RouteSequence") == 0)
            {
                return RouteSequence;
            }

            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }

            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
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
        /// Rebuilds ITimeModified from TimeModified via LQDate, replacing any ticks set through
        /// SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string DriverId { get; set; }

        /// <summary>
        /// The ForeignKey attribute names the property itself. The constructor starts the value as
        /// "".
        /// </summary>
        [ForeignKey("CustomerId")]
        public string? CustomerId { get; set; }

        public int RouteSequence { get; set; }

        public string Identifier { get; set; }

        public string TimeModified { get; set; }

        public long ITimeModified { get; set; }

        public int IsDeleted { get; set; }

        public int SyncPending { get; set; }

        /// <summary>
        /// ParentModel and IsPut are left out of the SQLite table. ParentModel is null until
        /// assigned.
        /// </summary>
        [SQLite.Ignore]
        public Customer ParentModel { get; set; }
        [SQLite.Ignore]
        public bool IsPut => true;
    }
}
