using Microsoft.Extensions.Primitives;
using BelraTro.Helpers;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    public class TaxCode : GenericItem
    {

        public string Name { get; set; }
        public string Identifier { get; set; }
        /// <summary>
        /// By name, Rate is reached only through SetDoubleValue/GetDoubleValue. Whether it holds a
        /// fraction or a percentage is not fixed by this class.
        /// </summary>
        public double Rate { get; set; }
        public int TaxStatus { get; set; }
        public string TimeModified { get; set; }

        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// IsActive, like IsDeleted and SyncPending, is an int flag rather than a bool, so it goes
        /// through the Int32 accessors.
        /// </summary>
        public int IsActive { get; set; }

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
        public TaxCode()
        {
            m_sTableName = "TaxCode";
            m_sAPITableName = "TaxCode";
            m_sHumanReadableName = "Tax Code";
            m_sHumanReadablePluralName = "Tax Codes";
            // Copied from m_sAPITableName, so it must stay after that assignment.
            m_sRadiusSyncTableName = m_sAPITableName;


            m_isCustomfieldTable = false;
            Name = "";
            Identifier = "";
            Rate = 0.0;
            TaxStatus = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            IsActive = 0;
            SyncPending = 0;

            // The name strings here are the ones the overrides below compare against, and each
            // type text matches the accessor pair that serves that column.
            AddField("Name", "string");
            AddField("Identifier", "string");
            AddField("Rate", "double");
            AddField("TaxStatus", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            AddField("SyncPending", "int");

            Children = new List<Type>();
        }


        /// <summary>
        /// Four separate checks for the int columns, followed by an unconditional base call; a null
        /// sName throws on CompareTo before anything is set.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("TaxStatus") == 0)
            {
                TaxStatus = nValue;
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
        /// For example, SetDoubleValue("Rate", 7.5) stores 7.5 in Rate and also forwards the pair
        /// to the base; any other name only reaches the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("Rate") == 0)
            {
                Rate = dbValue;
            }
            base.SetDoubleValue(sName, dbValue);
        }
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
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns on the first of the three string names that matches; anything else, including
        /// "Rate", falls through to the base.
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
            return base.GetStringValue(sName);
        }
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("Rate") == 0)
            {
                return Rate;
            }
            return base.GetDoubleValue(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            return base.GetInt64Value(sName);
        }
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("TaxStatus") == 0)
            {
                return TaxStatus;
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
        #region Date Functions
        /// <summary>
        /// Replaces ITimeModified with ticks derived from TimeModified, discarding any value set
        /// through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }


        /// <summary>
        /// Formats ITimeModified back to text through LQDate; TimeModified itself is not read.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
        #endregion

    }
}
