/*
 * Maps an application error entry holding a stack trace, exception message, method and view names,
 * rep and user identifiers, and created and modified times. Typed accessor overrides serve these
 * by name and forward unknown names to GenericItem. ConvertDates turns both time strings into tick
 * columns, and UpdatedCalc formats the creation ticks back into text.
 */
using System;
using System.Collections.Generic;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class AppErrorLog : GenericItem
    {
        /// <summary>
        /// Every string except UserId is initialised to "", so UserId reads as null until it is
        /// set.
        /// </summary>
        public AppErrorLog()
        {
            m_sTableName = "AppErrorLog";
            m_sAPITableName = "AppErrorLog";
            m_sHumanReadableName = "AppErrorLog";
            m_sHumanReadablePluralName = "AppErrorLog";
            m_isCustomfieldTable = false;
            StackTrack = "";
            MethodName = "";
            ExceptionMessage = "";
            ViewName = "";
            SalesRepId = "";
            TimeModified = "";
            TimeCreated = "";
            MethodName = "";
            // StackTrack and ExceptionMessage are served by the string accessors but are not among
            // the names passed to AddField here.
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("ViewName", "string");
            AddField("SalesRepId", "string");
            AddField("UserId", "string");
            AddField("IsDeleted", "int");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("TimeCreated", "string");
            AddField("MethodName", "string");
            Children = new List<Type>();
        }

        /// <summary>
        /// The ifs are independent and the base setter always runs afterwards, so GenericItem
        /// receives every name and value. MethodName is tested in two places and both assign the
        /// same value. A null name throws at the first CompareTo.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("StackTrack") == 0)
            {
                StackTrack = sValue;
            }
            if (sName.CompareTo("MethodName") == 0)
            {
                MethodName = sValue;
            }
            if (sName.CompareTo("ExceptionMessage") == 0)
            {
                ExceptionMessage = sValue;
            }
            if (sName.CompareTo("ViewName") == 0)
            {
                ViewName = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                TimeCreated = sValue;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                SalesRepId = sValue;
            }
            if (sName.CompareTo("MethodName") == 0)
            {
                MethodName = sValue;
            }
            if (sName.CompareTo("UserId") == 0)
            {
                UserId = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// The first match returns, so the second MethodName test further down is never reached for
        /// that name. Names not listed fall back to the base getter.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("StackTrack") == 0)
            {
                return StackTrack;
            }
            if (sName.CompareTo("MethodName") == 0)
            {
                return MethodName;
            }
            if (sName.CompareTo("ExceptionMessage") == 0)
            {
                return ExceptionMessage;
            }
            if (sName.CompareTo("ViewName") == 0)
            {
                return ViewName;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                return SalesRepId;
            }
            if (sName.CompareTo("MethodName") == 0)
            {
                return MethodName;
            }
            if (sName.CompareTo("UserId") == 0)
            {
                return UserId;
            }
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Handles the two flag columns and always forwards to the base setter.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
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

        public string StackTrack { get; set; }
        public string ExceptionMessage { get; set; }
        public string MethodName { get; set; }
        public string ViewName { get; set; }
        public string SalesRepId { get; set; }
        public string UserId { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// The two tick columns have no Int64 accessor overrides in this class and are set only by
        /// ConvertDates.
        /// </summary>
        public long lTimeCreated { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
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
        /// <summary>
        /// Run this after TimeCreated or TimeModified change, because the tick columns are not
        /// updated by the string setters.
        /// </summary>
        public override void ConvertDates()
        {
            lTimeCreated = LQDate.GetInt64TicksFromDateTime(TimeCreated);
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
        /// <summary>
        /// Formats lTimeCreated, so the text returned is the creation time, not the modification
        /// time.
        /// </summary>
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lTimeCreated);
        }
    }
}
