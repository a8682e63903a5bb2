using Microsoft.Extensions.Primitives;
using BelraTro.Helpers;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    public class Term : GenericItem
    {
        public string Identifier { get; set; }
        public string Name { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// These day settings are plain ints with no range checks, so a value such as DayOfMonthDue
        /// = 40 is stored exactly as given.
        /// </summary>
        public int DayOfMonthDue { get; set; }
        public int DiscountDayOfMonth { get; set; }
        /// <summary>
        /// The only double column, reached by name through SetDoubleValue/GetDoubleValue.
        /// </summary>
        public double DiscountPercent { get; set; }
        public int DueNextMonthDays { get; set; }
        public int StdDiscountDays { get; set; }
        public int StdDueDays { get; set; }
        /// <summary>
        /// This string property is named Type. Inside the class, List&lt;Type&gt; on Children still
        /// means System.Type, because a type argument is looked up among types and namespaces, not
        /// properties.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The attribute keeps this out of the SQLite table; the constructor starts it as an empty
        /// list.
        /// </summary>
        [SQLite.IgnoreAttribute]
        public List<Type> Children { get; set; }
        /// <summary>
        /// Always true and never stored as a column.
        /// </summary>
        [SQLite.IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }
        public Term()
        {
            m_sTableName = "Term";
            m_sAPITableName = "Term";
            m_sHumanReadableName = "Term";
            m_sHumanReadablePluralName = "Terms";
            // Copied from m_sAPITableName, so it must stay after that assignment.
            m_sRadiusSyncTableName = m_sAPITableName;


            m_isCustomfieldTable = false;
            Name = "";
            Identifier = "";
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;
            DayOfMonthDue = 0;
            DiscountDayOfMonth = 0;
            DiscountPercent = 0;
            DueNextMonthDays = 0;
            StdDiscountDays = 0;
            StdDueDays = 0;
            Type = "";
            IsDeleted = 0;
            IsActive = 0;


            // These column names match the strings the accessor overrides compare against; "Type"
            // is registered as "string" and handled only in the string accessors.
            AddField("Identifier", "string");
            AddField("Name", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("DayOfMonthDue", "int");
            AddField("DiscountDayOfMonth", "int");
            AddField("DiscountPercent", "double");
            AddField("DueNextMonthDays", "int");
            AddField("StdDiscountDays", "int");
            AddField("StdDueDays", "int");
            AddField("IsActive", "int");
            AddField("Type", "string");
            Children = new List<Type>();
        }
        /// <summary>
        /// Only "DiscountPercent" is stored here; every call also reaches the base setter.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("DiscountPercent") == 0)
            {
                DiscountPercent = dbValue;
            }
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Eight int columns are matched by separate if checks. At most one can match a given name,
        /// and the base call runs in every case, matched or not.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("DayOfMonthDue") == 0)
            {
                DayOfMonthDue = nValue;
            }
            if (sName.CompareTo("DiscountDayOfMonth") == 0)
            {
                DiscountDayOfMonth = nValue;
            }
            if (sName.CompareTo("DueNextMonthDays") == 0)
            {
                DueNextMonthDays = nValue;
            }
            if (sName.CompareTo("StdDiscountDays") == 0)
            {
                StdDiscountDays = nValue;
            }
            if (sName.CompareTo("StdDueDays") == 0)
            {
                StdDueDays = nValue;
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
        /// Handles Identifier, Name, TimeModified and Type. Setting "Type" through SetInt32Value
        /// would bypass the property and reach only the base.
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

            if (sName.CompareTo("Type") == 0)
            {
                Type = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns on the first matching string name; any other name goes to the base class.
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



            if (sName.CompareTo("Type") == 0)
            {
                return Type;
            }
            return base.GetStringValue(sName);
        }
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("DiscountPercent") == 0)
            {
                return DiscountPercent;
            }
            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// Falls through to the base for any name outside the eight int columns, such as
        /// "DiscountPercent", which GetDoubleValue serves instead.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }


            if (sName.CompareTo("DayOfMonthDue") == 0)
            {
                return DayOfMonthDue;
            }
            if (sName.CompareTo("DiscountDayOfMonth") == 0)
            {
                return DiscountDayOfMonth;
            }
            if (sName.CompareTo("DueNextMonthDays") == 0)
            {
                return DueNextMonthDays;
            }
            if (sName.CompareTo("StdDiscountDays") == 0)
            {
                return StdDiscountDays;
            }
            if (sName.CompareTo("StdDueDays") == 0)
            {
                return StdDueDays;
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
        #region Date Functions
        /// <summary>
        /// Overwrites ITimeModified with ticks parsed from TimeModified through LQDate.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Reverse of ConvertDates; it reads only ITimeModified.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
        #endregion

    }
}
