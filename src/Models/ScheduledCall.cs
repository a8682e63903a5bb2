/*
 * Defines a scheduled call record tied to a SalesRepCustomerRelationId, holding a route sequence,
 * rotation week and day, a date range and one int per weekday, plus a plain ScheduledCallServer
 * shape. The constructor registers twenty-one fields by name and type string. The typed Set and
 * Get overrides map those names onto properties and then defer to the GenericItem base. Three
 * string dates, TimeModified, FromDate and ToDate, each have a long twin that only ConvertDates
 * fills, so that call has to follow loading the strings.
 */
using Newtonsoft.Json;
using BelraTro.Helpers;
using System;
using System.Collections.Generic;
using SQLite;

namespace BelraTro.Models
{
    /// <summary>
    /// The weekday flags are ints, not bools, so they are read and written through the Int32
    /// accessors.
    /// </summary>
    public class ScheduledCall : GenericItem
    {
        public ScheduledCall()
        {
            m_sTableName = "ScheduledCall";
            m_sAPITableName = "ScheduledCall";
            m_sHumanReadableName = "Scheduled Call";
            m_sHumanReadablePluralName = "Scheduled Calls";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            // Strings start empty and numbers at zero; FromDate and ToDate are not assigned here
            // and stay null until a value is set.
            SalesRepCustomerRelationId = "";
            RouteSequence = 0;
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IFromDate = 0;
            IToDate = 0;
            IsDeleted = 0;
            IsActive = 0;
            Mon = 0;
            Tue = 0;
            Wed = 0;
            Thu = 0;
            Fri = 0;
            Sat = 0;
            Sun = 0;
            RotationDay = 0;
            RotationWeek = 0;
            // Each string date is registered beside its long twin (TimeModified/ITimeModified,
            // FromDate/IFromDate, ToDate/IToDate); the long side is derived, not parsed when the
            // string is written.
            AddField("SalesRepCustomerRelationId", "string");
            AddField("RotationWeek", "int");
            AddField("RotationDay", "int");
            AddField("RouteSequence", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("FromDate", "string");
            AddField("IFromDate", "long");
            AddField("ToDate", "string");
            AddField("IToDate", "long");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            AddField("Mon", "int");
            AddField("Tue", "int");
            AddField("Wed", "int");
            AddField("Thu", "int");
            AddField("Fri", "int");
            AddField("Sat", "int");
            AddField("Sun", "int");

            // Starts with an empty list, so no child model types are declared for this record.
            Children = new List<Type>(new Type[]
            {
           });



        }

        /// <summary>
        /// No double fields are declared here, so the value passes straight to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// Thirteen independent ifs, so every comparison runs on each call and a matched name is
        /// still passed to base.SetInt32Value. For example, SetInt32Value("Wed", 1) sets Wed to 1,
        /// skips the other twelve and then calls the base, while "wed" differs in case, matches
        /// nothing here and reaches only the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("RotationWeek") == 0)
            {
                RotationWeek = nValue;
            }
            if (sName.CompareTo("RotationDay") == 0)
            {
                RotationDay = nValue;
            }
            if (sName.CompareTo("RouteSequence") == 0)
            {
                RouteSequence = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }
            if (sName.CompareTo("Mon") == 0)
            {
                Mon = nValue;
            }
            if (sName.CompareTo("Tue") == 0)
            {
                Tue = nValue;
            }
            if (sName.CompareTo("Wed") == 0)
            {
                Wed = nValue;
            }
            if (sName.CompareTo("Thu") == 0)
            {
                Thu = nValue;
            }
            if (sName.CompareTo("Fri") == 0)
            {
                Fri = nValue;
            }
            if (sName.CompareTo("Sat") == 0)
            {
                Sat = nValue;
            }
            if (sName.CompareTo("Sun") == 0)
            {
                Sun = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// Setting IFromDate or IToDate directly leaves the FromDate and ToDate text unchanged, and
        /// a later ConvertDates overwrites these ticks from the strings.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            if (sName.CompareTo("IFromDate") == 0)
            {
                IFromDate = lValue;
            }
            if (sName.CompareTo("IToDate") == 0)
            {
                IToDate = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Date strings set here are not parsed; IFromDate, IToDate and ITimeModified keep their
        /// old values until ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("SalesRepCustomerRelationId") == 0)
            {
                SalesRepCustomerRelationId = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("ToDate") == 0)
            {
                ToDate = sValue;
            }
            if (sName.CompareTo("FromDate") == 0)
            {
                FromDate = sValue;
            }
            base.SetStringValue(sName, sValue);
        }


        /// <summary>
        /// Returns at the first matching name among the five local strings; other names go to
        /// base.GetStringValue.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("SalesRepCustomerRelationId") == 0)
            {
                return SalesRepCustomerRelationId;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("ToDate") == 0)
            {
                return ToDate;
            }
            if (sName.CompareTo("FromDate") == 0)
            {
                return FromDate;
            }
            return base.GetStringValue(sName);
        }
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// Returns at the first matching name, so unknown names fall through to base.GetInt32Value.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("RotationWeek") == 0)
            {
                return RotationWeek;
            }
            if (sName.CompareTo("RotationDay") == 0)
            {
                return RotationDay;
            }
            if (sName.CompareTo("RouteSequence") == 0)
            {
                return RouteSequence;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("Mon") == 0)
            {
                return Mon;
            }
            if (sName.CompareTo("Tue") == 0)
            {
                return Tue;
            }
            if (sName.CompareTo("Wed") == 0)
            {
                return Wed;
            }
            if (sName.CompareTo("Thu") == 0)
            {
                return Thu;
            }
            if (sName.CompareTo("Fri") == 0)
            {
                return Fri;
            }
            if (sName.CompareTo("Sat") == 0)
            {
                return Sat;
            }
            if (sName.CompareTo("Sun") == 0)
            {
                return Sun;
            }
            if (sName.CompareTo("Sun") == 0)
            {
                return Sun;
            }
            return base.GetInt32Value(sName);
        }
        /// <summary>
        /// The first match among the three tick fields is returned; other names defer to the base.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            if (sName.CompareTo("IFromDate") == 0)
            {
                return IFromDate;
            }
            if (sName.CompareTo("IToDate") == 0)
            {
                return IToDate;
            }
            return base.GetInt64Value(sName);
        }
        /// <summary>
        /// Recomputes all three ticks from their strings via LQDate in one pass, replacing any
        /// values set earlier through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            IFromDate = LQDate.GetInt64TicksFromDateTime(FromDate);
            IToDate = LQDate.GetInt64TicksFromDateTime(ToDate);
        }


        /// <summary>
        /// Formats only ITimeModified; the range ticks have no matching helper here.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }


        /// <summary>
        /// Holds the link to a SalesRepCustomerRelation record as a string id.
        /// </summary>
        public string SalesRepCustomerRelationId { get; set; }
        public int RotationWeek { get; set; }
        public int RotationDay { get; set; }
        public int RouteSequence { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public string FromDate { get; set; }
        public long IFromDate { get; set; }
        public string ToDate { get; set; }
        public long IToDate { get; set; }
        public int Mon { get; set; }
        public int Tue { get; set; }
        public int Wed { get; set; }
        public int Thu { get; set; }
        public int Fri { get; set; }
        public int Sat { get; set; }
        public int Sun { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }


        /// <summary>
        /// Declared nullable, though the constructor always assigns a list; the Ignore attribute
        /// keeps it out of the table.
        /// </summary>
        [IgnoreAttribute]
        public List<Type>? Children { get; set; }

        /// <summary>
        /// Excluded from the table and always true.
        /// </summary>
        [IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }

    }//public class ScheduledCall : GenericItem
    /// <summary>
    /// A flat counterpart with an ID and with no SyncPending, date range or tick fields; the
    /// constructor leaves the weekday ints and IsActive at their default of 0.
    /// </summary>
    public class ScheduledCallServer
    {
        public ScheduledCallServer()
        {
            ID = "";
            SalesRepCustomerRelationId = "";
            RotationWeek = 0;
            RotationDay = 0;
            RouteSequence = 0;
            Identifier = "";
            TimeModified = "";
            IsDeleted = 0;
        }
        public string ID { get; set; }
        public string SalesRepCustomerRelationId { get; set; }
        public int RotationWeek { get; set; }
        public int RotationDay { get; set; }
        public int RouteSequence { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int Mon { get; set; }
        public int Tue { get; set; }
        public int Wed { get; set; }
        public int Thu { get; set; }
        public int Fri { get; set; }
        public int Sat { get; set; }
        public int Sun { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }

    }
}
