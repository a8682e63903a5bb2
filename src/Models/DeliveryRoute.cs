/*
 * Defines the local model for a delivery route and its plain server-side counterpart.
 * DeliveryRoute stores each field in a property, registers it with AddField, and maps names to
 * properties in the typed Get/Set overrides. Setters also forward every value to GenericItem,
 * while getters fall back to it only for names they do not handle. Start, end and modified times
 * are kept both as strings and as long values. ConvertDates rebuilds all three longs from the
 * strings, and the Calc methods format the longs back to strings, so the string times have to be
 * set before ConvertDates runs.
 */
using System;
using System.Collections.Generic;
using BelraTro.Helpers;
using SQLite;

namespace BelraTro.Models
{
    /// <summary>
    /// The local and API table names are "Route", not the class name, and the sync table name
    /// reuses the API name.
    /// </summary>
    public class DeliveryRoute : GenericItem
    {
        /// <summary>
        /// Every string starts empty and every number starts at zero, so the getters return no null
        /// unless a setter stores one.
        /// </summary>
        public DeliveryRoute() : base()
        {
            m_sTableName = "Route";
            m_sAPITableName = "Route";
            m_sHumanReadableName = "Route";
            m_sHumanReadablePluralName = "Routes";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            TerritoryId = "";
            UserId = "";
            StartTime = "";
            lStartTime = 0;
            EndTime = "";
            lEndTime = 0;
            Status = 0;
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;



    
    // Registers twelve fields; the three long fields pair with StartTime, EndTime and
    // TimeModified.
    AddField("TerritoryId", "string");
            AddField("UserId", "string");
            AddField("StartTime", "string");
            AddField("lStartTime", "long");
            AddField("EndTime", "string");
            AddField("lEndTime", "long");
            AddField("Status", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            // Lists DeliveryOrderItem as the only child type.
            Children = new List<Type>() { typeof(DeliveryOrderItem) };
        }

        // Override methods.
        public override void SetDoubleValue(string sName, double dbValue)
        {
            // The route has no double fields, so every name goes to the base unchanged.
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// For example, SetInt32Value("Status", 3) sets Status to 3 and then calls base with
        /// ("Status", 3). A name such as "DeliveryStatus" matches none of the three tests and only
        /// reaches base.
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

            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Setting a long here does not touch its string partner, and the next ConvertDates call
        /// overwrites it from that string.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("lStartTime") == 0)
            {
                lStartTime = lValue;
            }
            if (sName.CompareTo("lEndTime") == 0)
            {
                lEndTime = lValue;
            }

            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Six independent tests with no else; a null sName throws at the first CompareTo.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("TerritoryId") == 0)
            {
                TerritoryId = sValue;
            }

            if (sName.CompareTo("UserId") == 0)
            {
                UserId = sValue;
            }

            if (sName.CompareTo("StartTime") == 0)
            {
                StartTime = sValue;
            }


            if (sName.CompareTo("EndTime") == 0)
            {
                EndTime = sValue;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }

            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }

            // Always runs, so the base class sees string writes for both known and unknown names.
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns the first match among the six string fields; anything else goes to base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("TerritoryId") == 0)
            {
                return TerritoryId;
            }

            if (sName.CompareTo("UserId") == 0)
            {
                return UserId;
            }

            if (sName.CompareTo("StartTime") == 0)
            {
                return StartTime;
            }

            if (sName.CompareTo("EndTime") == 0)
            {
                return EndTime;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }

            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {

            // No double field exists, so this only forwards.
            return base.GetDoubleValue(sName);
        }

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

            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }

            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("lStartTime") == 0)
            {
                return lStartTime;
            }

            if (sName.CompareTo("lEndTime") == 0)
            {
                return lEndTime;
            }

            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Recomputes all three longs from their strings with LQDate, so each long reflects its
        /// string form after this call.
        /// </summary>
        public override void ConvertDates()
        {
            lStartTime = LQDate.GetInt64TicksFromDateTime(StartTime);
            lEndTime = LQDate.GetInt64TicksFromDateTime(EndTime);
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Formats lStartTime rather than returning StartTime, so it lags behind StartTime until
        /// ConvertDates runs.
        /// </summary>
        public string StartTimeCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lStartTime);
        }

        /// <summary>
        /// Formats lEndTime the same way, with the same dependence on ConvertDates.
        /// </summary>
        public string EndTimeCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lEndTime);
        }


        /// <summary>
        /// Formats ITimeModified, which ConvertDates fills from TimeModified.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string TerritoryId { get; set; }
        public string UserId { get; set; }
        public string StartTime { get; set; }
        public long lStartTime { get; set; }
        public string EndTime { get; set; }
        public long lEndTime { get; set; }
        public int Status { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }

        /// <summary>
        /// Excluded from the sqlite-net table mapping.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }
        /// <summary>
        /// Always true and not stored as a column.
        /// </summary>
        [Ignore]
        public bool IsPut => true;
    }

    /// <summary>
    /// Has no base class. It carries ID and the route fields with times as strings only, and has no
    /// SyncPending or long mirrors.
    /// </summary>
    public class RouteServer 
    {
        public RouteServer()
        {
            ID = "";
            TerritoryId = "";
            UserId = "";
            StartTime = "";
            EndTime = "";
            Status = 0;
            Identifier = "";
            TimeModified = "";
            IsDeleted = 0;
        }


        public string ID { get; set; }
        public string TerritoryId { get; set; }
        public string UserId { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public int Status { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }

       
    }


}
