using Newtonsoft.Json;
using BelraTro.Helpers;
using SQLite;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    public class OrderProcessingLog : GenericItem
    {
        #region Public Processing Enumerations
        /// <summary>
        /// The numbers are stored in the int field Status, so existing values must keep their
        /// numbers.
        /// </summary>
        public enum ProcessLogStatus
        {
            ProcessLogStatusInfo = 0,       //Info Message
            ProcessLogStatusWarning = 1,    //Warning Message
            ProcessLogStatusError = 2,      //Error Message
            ProcessLogStatusUnknown = 3
        };
        #endregion

        public OrderProcessingLog()
        {
            // The local and server table names are the same. Unlike the other records, this
            // constructor does not set a sync table name, so that name keeps whatever value the
            // base class gives it.
            this.m_sTableName = "OrderProcessingLog";               
            this.m_sAPITableName = "OrderProcessingLog";           // Table name on the server-side
            this.m_sHumanReadableName = "Order Processing Log";
            this.m_sHumanReadablePluralName = "Order Processing Logs";
            this.m_isCustomfieldTable = false;
            // Status starts at 0, which is ProcessLogStatusInfo.
            this.Status = 0;
            this.EventCode = "";
            this.EventTime = "";
            // lEventTime is the tick form of EventTime, filled by ConvertDates.
            this.lEventTime = 0;
            this.Notes = "";
            this.Identifier = "";
            this.TimeModified = "";
            this.ITimeModified = 0;
            this.IsDeleted = 0;
            this.SyncPending = 0;

            AddField("Status", "int");
            AddField("EventCode", "string");
            AddField("EventTime", "string");
            // Both tick fields are registered as "long", which sends them through SetInt64Value
            // and GetInt64Value.
            AddField("lEventTime", "long");
            AddField("Notes", "string");
            AddField("Identifier", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            // The list is empty, so log entries declare no dependent record types.
            this.Children = new List<Type>();
        }

        /// <summary>
        /// Sets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="dbValue">The database value.</param>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Sets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="nValue">The n value.</param>
        public override void SetInt32Value(string sName, int nValue)
        {
            // Status is stored as a raw int. No check keeps it within the ProcessLogStatus values.
            if (sName.CompareTo("Status") == 0)
            {
                this.Status = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                this.IsDeleted = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                this.SyncPending = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Sets the int64 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="lValue">The l value.</param>
        public override void SetInt64Value(string sName, long lValue)
        {
            // Both tick fields are matched here. The base setter still runs afterwards for every
            // name.
            if (sName.CompareTo("ITimeModified") == 0)
            {
                this.ITimeModified = lValue;
            }
            if (sName.CompareTo("lEventTime") == 0)
            {
                this.lEventTime = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="sValue">The s value.</param>
        public override void SetStringValue(string sName, string sValue)
        {
            // There is no TimeCreated on this record; the string fields are exactly the five
            // listed.
            if (sName.CompareTo("EventCode") == 0)
            {
                this.EventCode = sValue;
            }
            if (sName.CompareTo("EventTime") == 0)
            {
                this.EventTime = sValue;
            }
            if (sName.CompareTo("Notes") == 0)
            {
                this.Notes = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                this.Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                this.TimeModified = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override string GetStringValue(string sName)
        {
            // Any name not matched here falls to the base getter.
            if (sName.CompareTo("EventCode") == 0)
            {
                return this.EventCode;
            }
            if (sName.CompareTo("EventTime") == 0)
            {
                return this.EventTime;
            }
            if (sName.CompareTo("Notes") == 0)
            {
                return this.Notes;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return this.Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return this.TimeModified;
            }
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Gets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override double GetDoubleValue(string sName)
        {
            // This record registers no "double" fields, so every name is handed to the base class.
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// Gets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override int GetInt32Value(string sName)
        {
            // The int names here are the same three registered in the constructor.
            if (sName.CompareTo("Status") == 0)
            {
                return this.Status;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return this.IsDeleted;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return this.SyncPending;
            }
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Gets the int64 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override long GetInt64Value(string sName)
        {
            // This getter returns the tick forms of TimeModified and EventTime.
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return this.ITimeModified;
            }
            if (sName.CompareTo("lEventTime") == 0)
            {
                return this.lEventTime;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Converts the dates.
        /// </summary>
        public override void ConvertDates()
        {
            // This recomputes both tick fields from the text times. It must run after EventTime
            // and TimeModified are set, or the sort and display helpers below use old ticks.
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
            this.lEventTime = LQDate.GetInt64TicksFromDateTime(this.EventTime);
        }

        /// <summary>
        /// Events the time calculate.
        /// </summary>
        /// <returns></returns>
        public string EventTimeCalc()
        {
            // This formats from the ticks, not from EventTime. It shows the converted value of 0
            // until ConvertDates has run.
            return LQDate.GetStringFromInt64DateTicks(this.lEventTime);
        }

        /// <summary>
        /// Updates the calculate.
        /// </summary>
        /// <returns></returns>
        public string UpdatedCalc()
        {
            // This formats from ITimeModified, so it depends on ConvertDates having run after
            // TimeModified last changed.
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }

        #region Persistent properties
        public int Status { get; set; }
        public string EventCode { get; set; }
        public string EventTime { get; set; }
        /// <summary>
        /// The lower-case "l" prefix is part of the registered field name "lEventTime". Renaming
        /// the property without changing the AddField and CompareTo texts breaks the field lookup.
        /// </summary>
        public Int64 lEventTime { get; set; }
        public string Notes { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public Int64 ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }


        #endregion



        #region Others
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [Ignore]
        public List<Type> Children { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is put.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is put; otherwise, <c>false</c>.
        /// </value>
        [Ignore]
        public bool IsPut
        {
            // This always returns true.
            get
            {
                return true;
            }
        }
        #endregion
    }
}
